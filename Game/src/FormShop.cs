/*
 * Runs the item shop: two rows of slots each show the next item the user can buy in an upgrade
 * chain, and buying goes through a confirm dialog and the server. Init finds the slots once and
 * subscribes to user data refreshes. LoadData then runs on every Init call and refills the slots
 * from the current level's item list. A successful purchase reloads user data from the server
 * before the slots are refilled.
 */
using System.Collections.Generic;
using UnityBase.Resource;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityBase.Pattern;

public class FormShop : FormBase
{
    private Button btn_Back;
    private Text Gold;

    private List<btn_ShopItem> CapenderyList = new List<btn_ShopItem>();
    private List<btn_ShopItem> CostumeList = new List<btn_ShopItem>();

    public override void Init()
    {
        if(InitState == false)
        {
            InitState = true;
            var Top = transform.Find("TopPanel");
            btn_Back = Top.transform.Find("btn_Back").GetComponent<Button>();
            var Price = transform.Find("PricePanel");
            Gold = Price.Find("Text").GetComponent<Text>();

            var Capender = transform.Find("CapenderBack");
            var CapenderList = Capender.transform.Find("ItemList");
            // Slots are found by name from Item_slot_1 up to the child count, so the slot names
            // must run from 1 without gaps.
            for (int i = 1; i <= CapenderList.childCount; i++)
            {
                btn_ShopItem Item = CapenderList.Find(string.Format("Item_slot_{0}",i)).GetComponent<btn_ShopItem>();
                Item.Init();

                Item.On_Click_btn_Buy += item_On_Click_btn_Buy;
                this.CapenderyList.Add(Item);
            }

            var Costume = transform.Find("CostumeBack");
            var CostumeList = Costume.transform.Find("ItemList");
            for (int i = 1; i <= CostumeList.childCount; i++)
            {
                btn_ShopItem Item = CostumeList.Find(string.Format("Item_slot_{0}", i)).GetComponent<btn_ShopItem>();
                Item.Init();

                Item.On_Click_btn_Buy += item_On_Click_btn_Buy;
                this.CostumeList.Add(Item);
            }

            // The handler is attached before Refresh is called, so a refresh that raises
            // On_RefreshData also fills the gold label; OnDestroy removes the handler again.
            Singleton<GlobalData>._Instance.userdata.On_RefreshData += userdata_On_RefreshData;

            this.btn_Back.onClick.AddListener(() => { On_Click_btn_Back(); });
            Singleton<GlobalData>._Instance.userdata.Refresh();
        }

        LoadData();

    }

    private void OnDestroy()
    {
        Singleton<GlobalData>._Instance.userdata.On_RefreshData -= userdata_On_RefreshData;
    }

    private void LoadData()
    {
        int CurrentLV = Singleton<GlobalData>._Instance.userdata.LV;
        List<ItemData> ItemList = Singleton<GlobalData>._Instance.LD_ItemData.GetLevelItemList(CurrentLV);
        for (int i = 0; i < CapenderyList.Count; i++)
        {
            // Each slot starts its chain at a fixed ID: in the first list slot 0 starts at "6" and
            // slot 1 at "7"; in the second list slot 0 starts at "19".
            SetItemData(CapenderyList[i], ItemList, (i + 6).ToString());
        }

        for (int i = 0; i < CostumeList.Count; i++)
        {
            SetItemData(CostumeList[i], ItemList, (i + 19).ToString());
        }
    }

    private void SetItemData(btn_ShopItem m_Item,List<ItemData> m_AllLIst,string m_StartID)
    {
        var SearchID = m_StartID;
        ItemData CurrentItem;
        // Walks an upgrade chain: while the user owns an item whose BaseID equals the current ID,
        // the search moves on to that item's NextItemID. For a chain starting at "6" where "6" is
        // owned and its next ID is not, the slot ends on that next item. If an ID is missing from
        // the level list, the slot is given null.
        while (true)
        {
            CurrentItem = m_AllLIst.Find(m => m.ID == SearchID);
            m_Item.SetData(CurrentItem);
            if (CurrentItem == null)
            {
                break;
            }
            else if (Singleton<GlobalData>._Instance.userItemData.Exists(m => m.BaseID == SearchID))
            {
                SearchID = CurrentItem.NextItemID;
            }
            else
            {
                break;
            }
        }
    }

    private void On_Click_btn_Back()
    {
        Close();
    }

    private void userdata_On_RefreshData(UserData m_Data)
    {
        if (Gold != null)
            Gold.text = m_Data.Gold.ToString();
    }

    private void item_On_Click_btn_Buy(ItemData m_BuyItem)
    {
        FormMessageBox.Open(Singleton<ResourceManager>._Instance.Load<FormMessageBox>("UI", "MessageBox"), "상점", "아이템을 구매하시겠습니까?", (result) => 
        {
            if(result == FormMessageBox.btnType.OK)
            {
                // All four checks must pass: enough gold for the price, CheckPreButItemData for
                // the item, a level at or above LimitLV, and the item not yet owned.
                if (Singleton<GlobalData>._Instance.userdata.CheckUsePrice(m_BuyItem.Price) &&
                    Singleton<GlobalData>._Instance.CheckPreButItemData(m_BuyItem.ID) && 
                    Singleton<GlobalData>._Instance.userdata.LV >= m_BuyItem.LimitLV &&
                    Singleton<GlobalData>._Instance.GetUserItemData(m_BuyItem.ID) == null)
                {
                    SingletonObject<TNNetworkUtil>._Instance.BuyItem(m_BuyItem.ID, () => {
                        // After the purchase succeeds, user data is fetched again so LoadData sees
                        // the new item and moves the slot along its chain.
                        SingletonObject<TNNetworkUtil>._Instance.GetUserData(true, () => 
                        {
                            LoadData();
                            FormMessageBox._MessageBox.gameObject.SetActive(false);
                            Singleton<GlobalData>._Instance.userMissionData.SetData("5", 1);
                        });
                    });
                }
                else
                {
                    FormMessageBox._MessageBox.gameObject.SetActive(false);
                    // 여기서 실패분기입니다
                    FormMessageBox.Open(Singleton<ResourceManager>._Instance.Load<FormMessageBox>("UI", "MessageBox"),"실패",
                        "구매할 조건이 부족합니다." , (r2) =>
                        {
                            FormMessageBox._MessageBox.gameObject.SetActive(false);
                        },FormMessageBox.modalType.OK);
                }
            }
            else
            {
                FormMessageBox._MessageBox.gameObject.SetActive(false);

            }


        }, FormMessageBox.modalType.OKCANCLE);
    }

}
