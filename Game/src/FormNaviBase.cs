/*
 * Runs the navigation screen's overlay, made up of a view toggle, a compass toggle, a select
 * button, an expandable menu and a pet speech bubble. Init looks up these children and turns their
 * UI events into the public events and into calls on the UINavi manager and NaviManager. Each
 * frame, Update turns the compass. Until StartText's three-second timer runs out, it also keeps
 * the bubble shown above the player. Init must run before Update, since Update uses the Compas and
 * PetTextBox references that Init sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityBase.UI;
using UnityBase.Pattern;
using System.Linq;

public class FormNaviBase : FormBase
{
    /// <summary>
    /// Init casts the UI manager singleton to UINavi, so it throws an InvalidCastException if that
    /// singleton is another UIManager type.
    /// </summary>
    UINavi _uiManager = null;

    ExtendButton btn_Ex_Menu;
    Button btn_Select;
    Toggle View;
    Toggle Compas;
    Image PetTextBox;
    Text PetText;

    /// <summary>
    /// Cleared once by PetTextBoxOut; after that, Update stops reactivating and moving the bubble.
    /// </summary>
    bool petTextState = true;

    /// <summary>
    /// Each event below starts empty, so it can be invoked without a null check.
    /// </summary>
    public event Action On_Click_btn_Game = delegate { };

    public event Action On_Click_btn_Coupon = delegate { };

    public event Action On_Click_btn_PetRoom = delegate { };

    public event Action On_Click_btn_Setting = delegate { };

    public event Action On_Click_btn_Notice = delegate { };

    public event Action On_Click_btn_Stamp = delegate { };

    public event Action On_Click_btn_Select = delegate { };

    public event Action<bool> On_Click_toggle_View = delegate { };

    public event Action<bool> On_Open_Menu_State = delegate { };

    public override void Init()
    {
        _uiManager = (UINavi)UIManager._Instance;

        View = transform.Find("ViewToggle").GetComponent<Toggle>();
        btn_Ex_Menu = transform.Find("Menu").GetComponent<ExtendButton>();
        btn_Select = transform.Find("btn_Select").GetComponent<Button>();
        Compas = transform.Find("Compas").GetComponent<Toggle>();

        PetTextBox = transform.Find("PetTextBox").GetComponent<Image>();
        PetText = PetTextBox.transform.Find("Text").GetComponent<Text>();

        View.onValueChanged.AddListener((bool value) =>
        {
            On_ViewChange(value);
        });

        btn_Select.onClick.AddListener(() =>
        {
            On_Click_btn_Select();
        });

        btn_Ex_Menu.On_Click_btn_SubButton += Btn_Ex_Menu_On_Click_btn_SubButton;

        Compas.onValueChanged.AddListener((bool value) =>
        {
            On_CompasChange(value);
        });

        // Forwards the menu's open-state event to On_Open_Menu_State as it is when the menu raises
        // it, so handlers added later are called too.
        btn_Ex_Menu.On_Open_SubBUtton += (bool state) => { On_Open_Menu_State(state); };

        SetPetText();
    }

    public void Update()
    {
        if (NaviManager._Instance != null)
        {
            // Outside rotation mode, CompasManager sets the compass rotation; in rotation mode, or
            // with no NaviManager, the compass eases back to zero rotation.
            if (NaviManager._Instance._CompasRotationMode == false)
            {
                CompasManager._Instance.SetRotate(Compas.transform, Vector3.forward);
            }
            else
            {
                var targetRotation = Quaternion.Euler(Vector3.zero);

                // Lerp with t = deltaTime * 1.5 closes part of the remaining angle each frame. At
                // 60 frames per second t is about 0.025, so about 2.5% per frame, which gives an
                // eased approach rather than a fixed-speed turn.
                Compas.transform.localRotation = Quaternion.Lerp(Compas.transform.localRotation, targetRotation, Time.deltaTime * 1.5f);
            }
        }
        else
        {
            var targetRotation = Quaternion.Euler(Vector3.zero);

            Compas.transform.localRotation = Quaternion.Lerp(Compas.transform.localRotation, targetRotation, Time.deltaTime * 1.5f);
        }

        if (petTextState == true)
        {
            // The bubble is only shown once a player exists, since GetPosition reads the player's
            // transform.
            if (NaviManager._Instance != null && NaviManager._Instance._Player != null)
            {
                if (PetTextBox.gameObject.activeSelf == false)
                {
                    PetTextBox.gameObject.SetActive(true);
                }

                PetTextBox.GetComponent<RectTransform>().anchoredPosition = GetPosition();
            }
        }
    }

    Vector2 GetPosition()
    {
        Vector3 playerPosition = NaviManager._Instance._Player.transform.position;
        // Projects a point 15 units above the player to viewport coordinates (0 to 1) and scales
        // them by the screen size in pixels. For example, viewport x 0.5 on a 1080-pixel-wide
        // screen gives 540, and the returned x is 540 - 188.5 = 351.5.
        Vector3 worldPosition_convert = Camera.main.WorldToViewportPoint(new Vector3(playerPosition.x, playerPosition.y + 15, playerPosition.z));
        Vector2 worldObject_ScreenPosition = new Vector2(((Screen.width * worldPosition_convert.x)), (Screen.height * worldPosition_convert.y));

        return new Vector2(worldObject_ScreenPosition.x - 188.5f, worldObject_ScreenPosition.y);
    }

    public bool GetSubButtonOpen()
    {
        return this.btn_Ex_Menu.isOpenButton;
    }

    void SetPetText()
    {
         // Range with int arguments excludes the maximum, so the roll is 0 to 9. A roll of 7, 8 or
         // 9 (three chances in ten) picks one of the three tips, and the other seven chances show
         // the fixed message.
         int ranPetMsgNum = UnityEngine.Random.Range(0, 10);
         if (ranPetMsgNum >= 7)
         {
            List<string> PetMsgs = new List<string>();
            PetMsgs.Add("주변에 쿠폰이나 포인트리 선물이 있으니 획득해 보자구");
            PetMsgs.Add("게임을 성공시켜 보물상자를 열면 선물이 나온다구");
            PetMsgs.Add("레벨이 오르면 다른 동물친구를 얻을 수 도 있지");

            PetText.text = PetMsgs[UnityEngine.Random.Range(0, PetMsgs.Count)];
        }
         else
         {
             PetText.text = "포인트리 획득 이벤트 진행중!! 공지사항내 이벤트 필독!!";
        }
    }

    public void StartText()
    {
        StartCoroutine(PetTextBoxOut());
    }

    /// <summary>
    /// The three-second wait starts when StartText is called, not at Init, so the bubble stays up
    /// until then.
    /// </summary>
    IEnumerator PetTextBoxOut()
    {
        yield return new WaitForSeconds(3);
        petTextState = false;
        PetTextBox.gameObject.SetActive(false);
    }

    void On_ViewChange(bool value)
    {
        // Hides the toggle's own image while it is on.
        View.image.enabled = !value;

        // Off maps to the Nomal (map) view, on maps to the ARView (pet) view.
        _uiManager.On_ChangeCameraView(value == false ? UINavi.CameraViewMode.Nomal : UINavi.CameraViewMode.ARView);
    }

    void On_CompasChange(bool value)
    {
        // The toggle's value is ignored; each change calls CompasModeChange whatever the new value
        // is.
        NaviManager._Instance.CompasModeChange();
    }

    void Btn_Ex_Menu_On_Click_btn_SubButton(string btnName)
    {
        // Clicks are ignored while the menu is animating. Otherwise the matching event fires, and
        // the menu's move-panel step runs even for an unmatched name.
        if (btn_Ex_Menu._RunType == ExtendButton.AnimType.None)
        {
            switch (btnName)
            {
                case "btn_Game":
                {
                    On_Click_btn_Game();
                }
                break;

                case "btn_Coupon":
                {
                    On_Click_btn_Coupon();
                }
                break;

                case "btn_petRoom":
                {
                    On_Click_btn_PetRoom();
                }
                break;

                case "btn_Setting":
                {
                    On_Click_btn_Setting();
                }
                break;

                case "btn_Notice":
                {
                    On_Click_btn_Notice();
                }
                break;

                case "btn_Stamp":
                {
                    On_Click_btn_Stamp();
                }
                break;
            }
            btn_Ex_Menu.On_Click_buttonMovePanel();
        }
	}
}
