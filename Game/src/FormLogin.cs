/*
 * A login screen whose two buttons forward their clicks to events; btn_GoogleLogin raises
 * On_Click_btn_GuestLogin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;

public class FormLogin : FormBase {

	Button btn_LiveMateLogin, btn_GoogleLogin;

	public event System.Action On_Click_btn_LivLogin = () => { };
    public event System.Action On_Click_btn_GuestLogin = ()=> {  };


    public override void Init()
	{
		// Unlike the other forms here, this Init does not check or set InitState before it finds
		// the buttons and adds listeners.
		btn_LiveMateLogin = transform.Find("btn_LiveMateLogin").GetComponent<Button>();
		btn_GoogleLogin = transform.Find("btn_GoogleLogin").GetComponent<Button>();

		btn_LiveMateLogin.onClick.AddListener(() => On_Click_btn_LivLogin());
		btn_GoogleLogin.onClick.AddListener(() => On_Click_btn_GuestLogin());
	}
}
