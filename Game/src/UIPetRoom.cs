/*
 * Runs the pet room screen: Start finds seven child forms and routes the room form's buttons to
 * them, to a scene change back to navigation, or to updates of the pet text. Escape shows a quit
 * prompt on Android only. Changing the pet first sets the room form's colour state to false, then
 * initialises and opens the change form.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;
using UnityBase.Pattern;
using UnityBase.Resource;

public class UIPetRoom : UIManager {

    FormPetRoom PetRoomForm;
    FormSettings SettingForm;
    FormCoupon CouponForm;
    FormShop ShopForm;
    FormUserItem UserItemForm;
    FormPetFood PetFoodForm;
    FormChangePet petChangeForm;

    /// <summary>
    /// Forms are looked up only here by child name, so the handlers depend on Start having run and
    /// on the names matching the scene.
    /// </summary>
    public void Start()
    {
        PetRoomForm = transform.Find("FormPetRoom").GetComponent<FormPetRoom>();
        SettingForm = transform.Find("SettingsPanel").GetComponent<FormSettings>();
        CouponForm = transform.Find("CouponPanel").GetComponent<FormCoupon>();
        ShopForm = transform.Find("FormShop").GetComponent<FormShop>();
        UserItemForm = transform.Find("FormUserItem").GetComponent<FormUserItem>();
        PetFoodForm = transform.Find("FormPetFood").GetComponent<FormPetFood>();
        petChangeForm = transform.Find("FormChangePet").GetComponent<FormChangePet>();

        PetRoomForm.On_Click_btn_Coupon += PetRoomForm_On_Click_btn_Coupon;
        PetRoomForm.On_Click_btn_Setting += PetRoomForm_On_Click_btn_Setting;
        PetRoomForm.On_Click_btn_Play += PetRoomForm_On_Click_btn_Play;
        PetRoomForm.On_Click_btn_Shop += PetRoomForm_On_Click_btn_Shop;
        PetRoomForm.On_Click_btn_UserItem += PetRoomForm_On_Click_btn_UserItem;
        PetRoomForm.On_Click_btn_Food += PetRoomForm_On_Click_btn_Food;
        PetRoomForm.On_Click_btn_PetChange += PetRoomForm_On_Click_btn_PetChange;
    }

    /// <summary>
    /// Unlike the other screens, the quit prompt here is limited to Android; it still opens only
    /// when no message box is showing.
    /// </summary>
    public void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            if (FormMessageBox._MessageBox == null || FormMessageBox._MessageBox.gameObject.activeSelf == false)
            {
                FormMessageBox.Open(UnityBase.Pattern.Singleton<UnityBase.Resource.ResourceManager>._Instance.Load<FormMessageBox>("UI", "MessageBox"),
               "종료", "종료하시겠습니까?", (result) =>
               {
                   if (result == FormMessageBox.btnType.OK)
                   {
                       Application.Quit();
                   }
                   FormMessageBox._MessageBox.gameObject.SetActive(false);
               }, FormMessageBox.modalType.OKCANCLE);
            }
        }
    }

    /// <summary>
    /// Does nothing until the room form has been found, so a call made before Start is ignored
    /// without error.
    /// </summary>
    public void SetPetText(string m_petText)
    {
        if(PetRoomForm != null)
        {
            PetRoomForm.SetPetText(m_petText);
        }
    }

    private void PetRoomForm_On_Click_btn_Shop()
    {
        ShopForm.Open();
    }

    private void PetRoomForm_On_Click_btn_Play()
    {
        Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Navi);
    }
    
    private void PetRoomForm_On_Click_btn_Setting()
    {
        if(SettingForm != null)
        {
            SettingForm.Open();
        }
    }

    private void PetRoomForm_On_Click_btn_Coupon()
    {
        if (CouponForm != null)
        {
            CouponForm.Open();
        }
    }

    private void PetRoomForm_On_Click_btn_Food()
    {
        PetFoodForm.Open();
    }
    
    /// <summary>
    /// Capendery and Pet each set a pet line first; any other type opens the item form without
    /// changing the text.
    /// </summary>
    private void PetRoomForm_On_Click_btn_UserItem(FormUserItem.UserItemType m_Type)
    {
        switch (m_Type)
        {
            case FormUserItem.UserItemType.Capendery:
                {
                    SetPetText("방안을 꾸며주면 즐겁게 지낼 수 있을텐데 가구는 많을수록 좋지요");
                }
                break;
            case FormUserItem.UserItemType.Pet:
                {
                    SetPetText("날 좀 꾸며주면 재미있게 지낸것 같아 모자가 좋아 보이던걸");
                }
                break;
        }
        UserItemForm.Open(m_Type);
    }
    
    /// <summary>
    /// The base form's colour state is set to false first, and Init runs before every Open of the
    /// change form.
    /// </summary>
    private void PetRoomForm_On_Click_btn_PetChange()
    {
        BaseFormStateChange(false);
        petChangeForm.Init();
        petChangeForm.Open();
    }

    /// <summary>
    /// Passes the state straight to the room form's colour change; it is public so code outside
    /// this class can set it too.
    /// </summary>
    public void BaseFormStateChange(bool state)
    {
        PetRoomForm.ChangeStateColor(state);
    }
}
