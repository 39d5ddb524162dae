/*
 * Main pet room screen that turns its buttons into public events for the scene's UI manager to
 * handle. Init finds every control once and shows a random pet line. The bottom expandable button
 * reports sub-button names, which are mapped to food, pet change or item events. SetPetText shows
 * a speech box that hides itself after three seconds, restarting that timer on each call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityBase.UI;
using System.Linq;
using UnityBase.Pattern;
using UnityBase.Resource;

public class FormPetRoom : FormBase
{
    Button btn_Coupon;
    Button btn_Setting;

    Button btn_Play;
    Button btn_Shop;

    Button btn_Back;

    ExtendButton btn_Ex_PetRoom;

    FormState StateForm;

    Image PetTextBox;
    Text PetText;

    public event Action On_Click_btn_Coupon = () => { };
    public event Action On_Click_btn_Setting = () => { };

    public event Action On_Click_btn_Play = () => { };
    public event Action On_Click_btn_Shop = () => { };
    //하단의 확장형버튼
    public event Action On_Click_btn_Food = () => { };
    public event Action On_Click_btn_PetChange = () => { };
    /// <summary>
    /// The parameter says which item list to open: the room sub-button passes Capendery and the
    /// cloth sub-button passes Pet.
    /// </summary>
    public event Action<FormUserItem.UserItemType> On_Click_btn_UserItem = (m_Type) => { };


    public FormPetRoom()
    {

    }
    public override void Init()
    {
        if (InitState == false)
        {
            // The flag is set first because the SetPetText call at the end of this block calls
            // Init again, and that nested call must return at once.
            InitState = true;
            Transform TopPanelTm = transform.Find("TopPanel");

            btn_Coupon = TopPanelTm.Find("btn_Coupon").GetComponent<Button>();
            btn_Setting = TopPanelTm.Find("btn_Setting").GetComponent<Button>();
            btn_Back = TopPanelTm.Find("btn_Back").GetComponent<Button>();


            Transform BottomPanelTm = transform.Find("BottomPanel");

            btn_Play = BottomPanelTm.Find("btn_Play").GetComponent<Button>();
            btn_Shop = BottomPanelTm.Find("btn_Shop").GetComponent<Button>();
            btn_Ex_PetRoom = BottomPanelTm.Find("btn_PetRoom").GetComponent<ExtendButton>();

            StateForm = transform.Find("StatePanel").GetComponent<FormState>();

            PetTextBox = transform.Find("PetTextBox").GetComponent<Image>();
            PetText = PetTextBox.transform.Find("Text").GetComponent<Text>();

            btn_Coupon.onClick.AddListener(() =>
            {
                On_Click_btn_Coupon();
            });

            btn_Setting.onClick.AddListener(() =>
            {
                On_Click_btn_Setting();
            });

            btn_Play.onClick.AddListener(() =>
            {
                On_Click_btn_Play();
            });

            btn_Shop.onClick.AddListener(() =>
            {
                On_Click_btn_Shop();
            });

            btn_Back.onClick.AddListener(() =>
            {
                On_Click_btn_Play();
            });

            //롱버튼 콜백 넣기
            btn_Ex_PetRoom.On_Click_btn_SubButton += btn_Ex_PetRoom_On_Click_btn_SubButton;

            List<string> PetTextList = new List<string>();

            PetTextList.Add("역시 집이 최고야.\r뭘 멀뚱히 보고 있어?\r집사도 널부러져 보라고.");
            PetTextList.Add("집사!\r요즘들어 나하고 잘 놀아주지 않더라.\r살 쪘다고 간식도 안주고.");
            PetTextList.Add("아, 고양이 피곤하다.\r일생의 피곤에 얽매이지 말고\r편히 쉬도록 도와주라, 집사.");

            // Random.Range with int bounds excludes the upper bound, so the index is 0, 1 or 2 for
            // these three lines.
            SetPetText(PetTextList[UnityEngine.Random.Range(0, PetTextList.Count)]);
        }
    }

    public void SetPetText(string m_petText)
    {

        // Init is called first so PetText and PetTextBox exist even if text is set before the form
        // has been opened.
        Init();

        PetText.text = m_petText;

        // Stopping the running coroutine by name restarts the three-second timer, so an earlier
        // call cannot hide the new text early.
        StopCoroutine("PetTextBoxOut");

        StartCoroutine("PetTextBoxOut");

    }

    IEnumerator PetTextBoxOut()
    {
        PetTextBox.gameObject.SetActive(true);

        // WaitForSeconds uses scaled time, so a time scale of zero keeps the box showing.
        yield return new WaitForSeconds(3f);

        PetTextBox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sub-button names not listed below raise no event but still reach the panel call after the
    /// switch.
    /// </summary>
    void btn_Ex_PetRoom_On_Click_btn_SubButton(string m_Name)
    {
        switch (m_Name)
        {
            case "subBtn_petRoom":
                On_Click_btn_UserItem(FormUserItem.UserItemType.Capendery);
                break;
            case "subBtn_petCloth":
                On_Click_btn_UserItem(FormUserItem.UserItemType.Pet);
                break;
            case "subBtn_petFood":
                On_Click_btn_Food();
                break;
            case "subBtn_petChange":
                On_Click_btn_PetChange();
                break;
        }

        // After any sub-button is handled, the expandable panel is moved again.
        btn_Ex_PetRoom.On_Click_buttonMovePanel();
    }

    //스텟 상태 패널의 색상 배경 설정하기
    public void ChangeStateColor(bool state)
    {
        StateForm.SetBG(state);
    }


}
