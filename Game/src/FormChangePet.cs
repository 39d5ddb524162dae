/*
 * Lets the user pick a pet from a 3D scroll and saves it on the server when it is owned. Init
 * reloads the scroll with the user's pet data on every call, not only the first. Open turns the
 * scroll's grid on and CloseForm turns it off.
 */
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityBase.Pattern;

public class FormChangePet : FormBase
{

    Button btn_Select, btn_back;
    [SerializeField]
    SelectPet3DScroll subFormPet3D;

    public event System.Action<int> On_Click_btn_Select_Send = (int m_selectIndex) => { };

    public override void Init()
    {
        if (!InitState)
        {
            InitState = true;
            
            btn_Select = transform.Find("btn_Select").GetComponent<Button>();
            btn_back = transform.Find("TopPanel").Find("Back").GetComponent<Button>();
            
            // Both listeners run on one click, in the order they were added: the index event is
            // raised first, then the save starts.
            btn_Select.onClick.AddListener(() => On_Click_btn_Select_Send(GetSelectedPetIndex()));
            btn_Select.onClick.AddListener(()=> On_CLick_btn_Select());
            btn_back.onClick.AddListener(()=> CloseForm());
        }
        subFormPet3D.Load(Singleton<GlobalData>._Instance.GetUserPetData());
    }

    private int GetSelectedPetIndex()
    {
        return subFormPet3D._SelectIndex;
    }

    private void On_CLick_btn_Select()
    {
        // The pet number comes from the selected object's name: "cat3" split on "cat" gives ["3"],
        // so the number is 3.
        int _selectPet = int.Parse(subFormPet3D.GetSelectObject().name.Split(new string[]{"cat"},System.StringSplitOptions.RemoveEmptyEntries)[0]);

        // An unowned pet leaves the form open; an owned one closes it only after SetUserPet and
        // the GetUserData refresh have both called back.
        if(Singleton<GlobalData>._Instance.CheckHavePet(_selectPet))
            SingletonObject<TNNetworkUtil>._Instance.SetUserPet(_selectPet.ToString(),() =>{
                SingletonObject<TNNetworkUtil>._Instance.GetUserData(true, () => {
                    CloseForm();
                });
        
            });
    }

    public override void Open() {
        subFormPet3D.On_Grid();
        base.Open();
    }
    public void CloseForm()
    {
        subFormPet3D.Off_Grid();
        ((UIPetRoom)UIManager._Instance).BaseFormStateChange(true);
        Close();
    }
}
