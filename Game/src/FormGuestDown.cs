/*
 * Offers two login choices and forwards each button's click to its own public event. Because of
 * the empty default handlers, a click with no subscriber does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;

public class FormGuestDown : FormBase
{
  Button btn_ZenreroLogin, btn_GuestLogin;

    public event System.Action On_Click_btn_ZenreroLogin = () => {  };
    public event System.Action On_Click_btn_GuestLogin = () => { };

    public override void Init()
    {
        if (!InitState)
        {
            InitState = true;
            btn_ZenreroLogin = transform.Find("btn_ZenreroLogin").GetComponent<Button>();
            btn_GuestLogin = transform.Find("btn_GuestLogin").GetComponent<Button>();

            btn_ZenreroLogin.onClick.AddListener(() => On_Click_btn_ZenreroLogin());
            btn_GuestLogin.onClick.AddListener(() => On_Click_btn_GuestLogin());
        }
    }

}
