/*
 * Shows one owned item in a scroll list. SetData takes a UserItemData, looks up its ItemData by
 * BaseID, copies the fields it needs and redraws the row. The icon is loaded from the "Capendery"
 * or "Costume" resource folder, chosen by Type. A click raises On_Click_btn_Item with the item's
 * Type and ID. ChangeData lets the list update the used state across rows of the same Type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;
using UnityBase.Pattern;
using UnityBase.Resource;
using System;

public class UserItemScrollItem : ScrollViewItem
{
    private Image IconSprite;
    private Image On_State;
    private Image Off_State;

    private Text NameText;
    private Text StateText;

    private string ID;
    private int Type;
    private string Name;
    private string ObjectName;
    private string Icon;
    private bool IsUsed;

    /// <summary>
    /// Starts with an empty handler, so raising the event with no subscribers does not throw.
    /// </summary>
    public event Action<int,string> On_Click_btn_Item = (m_Type,m_ID) => { };

    protected override void Init()
    {
        // SetData calls Init every time, and this guard makes sure the child lookups and the click
        // listener are set up once.
        if (!InitState)
        {
            InitState = true;
            IconSprite = transform.Find("Icon").GetComponent<Image>();
            On_State = transform.Find("On_Image").GetComponent<Image>();
            Off_State = transform.Find("Off_Image").GetComponent<Image>();
            NameText = transform.Find("Name").GetComponent<Text>();
            StateText = transform.Find("StateText").GetComponent<Text>();

            UIManager.SetResolutionUI(IconSprite.GetComponent<RectTransform>());
            UIManager.SetResolutionUI(On_State.GetComponent<RectTransform>());
            UIManager.SetResolutionUI(Off_State.GetComponent<RectTransform>());
            UIManager.SetResolutionUI(NameText.GetComponent<RectTransform>());
            UIManager.SetResolutionUI(StateText.GetComponent<RectTransform>());

            //아이템 버튼 클릭 이벤트
            this.gameObject.GetComponent<Button>().onClick.AddListener(() => {
                
                // Raises the event with the fields copied by the last SetData, not the values
                // present when the listener was added.
                On_Click_btn_Item(Type, ID);
            
            });
        }
    }
     
    private void InitData(ItemData m_Data, UserItemData m_UserItemData)
    {
        ID = m_Data.ID;
        Type = m_Data.Type;
        Name = m_Data.Name;
        ObjectName = m_Data.ObjectName;
        Icon = m_Data.Icon;
        IsUsed = m_UserItemData.IsUse;
    }
         
    public override void SetData<T>(T m_Data)
    {
        Init();
        // The cast yields null for any other type, and Data.BaseID then throws. An unknown BaseID
        // makes GetItemData return null, which makes InitData throw.
        UserItemData Data = m_Data as UserItemData;

        ItemData LocalItemData = Singleton<GlobalData>._Instance.LD_ItemData.GetItemData(Data.BaseID);

        InitData(LocalItemData, Data);

        SetUI();
    }

    /// <summary>
    /// 도감인지 꾸미기인지 Check
    /// </summary>
    /// <returns></returns>
    private string GetPath()
    {
        // Uses the same 100 threshold as the item split in GlobalData.
        if (Type >= 100)
        {
            //캐펀더 도감
            return "Capendery";
        }
        else
        {
            //펫 도감
            return "Costume";
        }
    }

    private void SetUI()
    {
        IconSprite.sprite = Singleton<ResourceManager>._Instance.Load<Sprite>(GetPath(),Icon);
        NameText.text = Name;
        On_State.gameObject.SetActive(IsUsed);
        Off_State.gameObject.SetActive(!IsUsed);

        // A used item shows the label for releasing it, and an unused item shows the label for
        // placing it.
        if (IsUsed)
        {
            StateText.text = "해제";
        }
        else
        {
            StateText.text = "배치";
        }
        
        
    }
    

    public void ChangeData(int m_Type,string m_ID)
    {
        // Inactive rows ignore the update and keep their old state until SetData runs again.
        if(this.gameObject.activeSelf)
        {
            // Example: the row with the same Type and ID flips its state, and every other row of
            // that Type is set to unused. Rows of another Type are left unchanged.
            if (m_Type == Type)
            {
                if (m_ID == ID)
                {
                    IsUsed = !IsUsed;
                }
                else
                { IsUsed = false; }

                SetUI();
            }
        }
    }
}
