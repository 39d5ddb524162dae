/*
 * Shop list button that shows one item's name, price and icon, or a sold-out cover when given no
 * item. When clicked, it raises On_Click_btn_Buy with the item. Init must run before SetData,
 * which writes through the child components Init looks up.
 */
using System;
using UnityBase.Pattern;
using UnityBase.Resource;
using UnityEngine;
using UnityEngine.UI;

public class btn_ShopItem : MonoBehaviour
{
    private bool InitState;

    private Text ItemName;
    private Text ItemPric;
    private Image ItemIcon;

    private GameObject SoldOut;

    private ItemData data;

    public event Action<ItemData> On_Click_btn_Buy = m_Data =>
    {

    };

    public void Init()
    {
        if (!InitState)
        {
            InitState = true;

            ItemName = transform.Find("Name").GetComponent<Text>();
            ItemPric = transform.Find("Price").GetComponent<Text>();
            ItemIcon = transform.Find("Icon").GetComponent<Image>();

            SoldOut = transform.Find("SoldOut").gameObject;

            GetComponent<Button>().onClick.AddListener(OnClick);
        }
    }

    public void SetData(ItemData m_Data)
    {
        this.data = m_Data;

        // A null item shows the cover but leaves the old name, price and icon in place; clicks are
        // ignored while data is null.
        if (m_Data == null)
        {
            SoldOut.SetActive(true);
        }
        else
        {
            SoldOut.SetActive(false);
            ItemName.text = m_Data.Name;
            ItemPric.text = m_Data.Price.ToString();
            ItemIcon.sprite = Singleton<ResourceManager>._Instance.Load<Sprite>(GetPath(m_Data.Type), m_Data.Icon);
        }
    }

    private string GetPath(int m_Type)
    {
        // Types of 100 and above load from "Capendery" and lower ones from "Costume", so 100 gives
        // "Capendery" and 99 gives "Costume".
        if (m_Type >= 100)
        {
            return "Capendery";
        }
        return "Costume";
    }

    private void OnClick()
    {
        if (data != null)
        {
            this.On_Click_btn_Buy(data);
        }
    }
}
