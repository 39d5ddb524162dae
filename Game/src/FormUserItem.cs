/*
 * Lists the user's owned items for either the pet room or the pet in a paged scroll view. Open
 * takes the type, runs Init and sets the icon and titles. It then loads the matching item list
 * into the scroll and resets its position before the base form opens. The back button clears the
 * scroll items and closes the form.
 */
using UnityBase.Pattern;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;

public class FormUserItem : FormBase
{
    public enum UserItemType
    {
        Capendery,Pet
    }

    UserItemPageScroll Scroll;
    Button btn_Back;
    Image Icon_Room;
    Image Icon_Pet;
    Text TypeText;
    Text TitleText;
    

    public override void Init()
    {
        if (InitState == false)
        {
            InitState = true;
            Scroll = transform.Find("PageScrollView").Find("ScrollView").GetComponent<UserItemPageScroll>();
            btn_Back = transform.Find("btn_Back").GetComponent<Button>();
            Icon_Room = transform.Find("Icon_Room").GetComponent<Image>();
            Icon_Pet = transform.Find("Icon_Pet").GetComponent<Image>();

            TypeText = transform.Find("UserItemTypeText").GetComponent<Text>();
            TitleText = transform.Find("TopPanel").Find("Text").GetComponent<Text>();

            this.btn_Back.onClick.AddListener(()=> { On_Click_btn_Back(); });
        }
    }

    public void Open(UserItemType m_Type)
    {
        Init();
        switch (m_Type)
        {
            case UserItemType.Capendery:
                Icon_Room.gameObject.SetActive(true);
                Icon_Pet.gameObject.SetActive(false);
                // Both cases show the name of the user's current pet type; only the icon, title
                // and item list differ.
                TypeText.text = Singleton<GlobalData>._Instance.LD_PetData.GetPetData(Singleton<GlobalData>._Instance.userdata.PetType).Name;
                TitleText.text = "펫룸꾸미기";
                Scroll.LoadData(Singleton<GlobalData>._Instance.GetUserCapenderyItem());
                break;
            case UserItemType.Pet:
                Icon_Room.gameObject.SetActive(false);
                Icon_Pet.gameObject.SetActive(true);
                TypeText.text = Singleton<GlobalData>._Instance.LD_PetData.GetPetData(Singleton<GlobalData>._Instance.userdata.PetType).Name;
                TitleText.text = "펫 꾸미기";
                Scroll.LoadData(Singleton<GlobalData>._Instance.GetUserPetItem());
                break;
        }
        // Runs after the new list is loaded and before the form is shown, so the position applies
        // to the items just loaded.
        Scroll.InitPosition();
        base.Open();
    }

    private void On_Click_btn_Back()
    {
        Scroll.ClearChildItem();
        Close();
    }
}
