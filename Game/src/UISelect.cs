using UnityBase.Pattern;
using UnityBase.UI;

/// <summary>
/// Starting pet screen: registers the chosen pet, reloads the user, then opens the map.
/// </summary>
public class UISelect : UIManager
{
    FormSelectPet SelectPetForm;

    public void Start()
    {
        SelectPetForm = transform.Find("FormSelectPet").GetComponent<FormSelectPet>();
        SelectPetForm.On_Click_btn_Select_Send += SelectPetForm_On_Click_btn_Select_Send;
    }

    /// <summary>
    /// m_selectIndex is the page of the 3D scroll, which follows the start pet list's order.
    /// </summary>
    private void SelectPetForm_On_Click_btn_Select_Send(int m_selectIndex)
    {
        PetData pet = Singleton<GlobalData>._Instance.LD_PetData.GetStartSelectPetList()[m_selectIndex];

        SingletonObject<TNNetworkUtil>._Instance.SetUserPet(pet.Type.ToString(), () =>
        {
            SingletonObject<TNNetworkUtil>._Instance.GetUserData(true, () =>
            {
                TNSceneManager._Instance.LoadScene(SceneName.s_Navi);
            });
        });
    }
}
