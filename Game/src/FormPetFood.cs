/*
 * Pet snack shop with three buy buttons, plus a back button that closes the form. Each buy asks
 * for confirmation in a shared message box and checks the price locally. It then asks the server
 * to use the snack, reloads user data, and only after that closes the box and shows the pet
 * eating. Init wires everything once but refreshes the pet's name on every call, so each Open
 * shows the current pet.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.Pattern;
using UnityBase.UI;
using UnityBase.Resource;
public class FormPetFood : FormBase
{
    UIPetRoom _uiManager;

    Text NameText;
    Button btn_Back;
    Button btn_buy_1;
    Button btn_buy_2;
    Button btn_buy_3;
    public FormPetFood()
    {

    }

    public override void Init()
    {
        if (InitState == false)
        {
            InitState = true;

            // The cast uses "as", so this is null when the active UI manager is not a UIPetRoom,
            // and SetPetText would then fail after a purchase.
            _uiManager = UIManager._Instance as UIPetRoom;

            btn_Back = transform.Find("btn_Back").GetComponent<Button>();
            NameText = transform.Find("Text").GetComponent<Text>();

            Transform ButtonRootTm = transform.Find("btn_Root");

            btn_buy_1 = ButtonRootTm.transform.Find("btn_buy_1").GetComponent<Button>();
            btn_buy_2 = ButtonRootTm.transform.Find("btn_buy_2").GetComponent<Button>();
            btn_buy_3 = ButtonRootTm.transform.Find("btn_buy_3").GetComponent<Button>();

            btn_buy_1.onClick.AddListener(() =>
            {
                // Each button passes a fixed snack id and price, here "1" at 10; buttons 2 and 3
                // send "2" at 20 and "3" at 30.
                On_Click_btn_Buy("1", 10);
            });
            btn_buy_2.onClick.AddListener(() =>
            {
                On_Click_btn_Buy("2", 20);
            });
            btn_buy_3.onClick.AddListener(() =>
            {
                On_Click_btn_Buy("3", 30);
            });

            btn_Back.onClick.AddListener(() =>
            {
                Close();
            });
        }

        //펫 이름 설정하기
        NameText.text = Singleton<GlobalData>._Instance.LD_PetData.GetPetData(Singleton<GlobalData>._Instance.userdata.PetType).Name;
    }
    public override void Open()
    {
        Init();
        base.Open();
    }
    void On_Click_btn_Buy(string m_snackId, int m_price)
    {
        FormMessageBox.Open(ResourceManager._Instance.Load<FormMessageBox>("UI", "MessageBox"),"간식주기", "간식을 사주시겠어요?", (r) =>
        {

            switch (r)
            {
                case FormMessageBox.btnType.OK:
                    // The local price check decides whether the server is called at all; when it
                    // fails, no request is sent.
                    if (Singleton<GlobalData>._Instance.userdata.CheckUsePrice(m_price))
                    {
                        SingletonObject<TNNetworkUtil>._Instance.UsePetFood(m_snackId, () =>
                        {
                            // The chained callbacks keep the order: the snack is used first, then
                            // user data is reloaded, and only then does the UI react.
                            SingletonObject<TNNetworkUtil>._Instance.GetUserData(false, () =>
                            {
                                // The confirmation box stays open while both requests run and is
                                // hidden only once the user data is back.
                                FormMessageBox._MessageBox.gameObject.SetActive(false);
                                PetControll._Instance.PlayAnimation("eat");
                                _uiManager.SetPetText("뭔가 맛있는걸 사주면 기분이 좋아질 것 같아!!");
                                Singleton<GlobalData>._Instance.userMissionData.SetData("4", 1);
                            });
                        });
                    }
                    else
                    {
                        // The confirmation box is hidden before the failure box opens, and any
                        // button on the failure box just hides it.
                        FormMessageBox._MessageBox.gameObject.SetActive(false);
                        FormMessageBox.Open(ResourceManager._Instance.Load<FormMessageBox>("UI", "MessageBox"), "실패", "돈이 모자라네요", (rs) => {

                            FormMessageBox._MessageBox.gameObject.SetActive(false);
                        },
                       FormMessageBox.modalType.OKCANCLE);
                    }
                    break;
                // Cancel, or any result other than OK, just hides the box without buying.
                default:
                    FormMessageBox._MessageBox.gameObject.SetActive(false);
                    break;
            }
        },
         FormMessageBox.modalType.OKCANCLE);
    }
}
