/*
 * Loads shop item definitions from XML and answers three lookups: by ID, by the item that precedes
 * a given one, and by level limit. The NextItemID field links each item to the one that follows
 * it.
 */
using UnityEngine;
using UnityBase.Data;
using System.Xml;
using System;
using System.Collections.Generic;

public class ItemData
{
    public string ID;
    public int Type;
    public string Name;
    public int LimitLV;
    public int PriceType;
    public int Price;
    public string ObjectName;
    public string Icon;
    public int Exp;
    public string NextItemID;
}

public class LocalItemData : XmlRepository<ItemData>
{
    public LocalItemData(TextAsset m_Xml)
    {
        Load(m_Xml);
    }

    protected override ItemData CreateData(XmlAttributeCollection m_Node)
    {
        ItemData TempData = new ItemData();

        TempData.ID = m_Node.GetNamedItem("ID").Value;
        TempData.Type = int.Parse(m_Node.GetNamedItem("Type").Value);
        TempData.Name = m_Node.GetNamedItem("Name").Value;
        TempData.LimitLV = int.Parse(m_Node.GetNamedItem("LimitLV").Value);
        TempData.PriceType = int.Parse(m_Node.GetNamedItem("PriceType").Value);
        TempData.Price = int.Parse(m_Node.GetNamedItem("Price").Value);
        TempData.ObjectName = m_Node.GetNamedItem("ObjectName").Value;
        TempData.Icon = m_Node.GetNamedItem("Icon").Value;
        TempData.Exp = int.Parse(m_Node.GetNamedItem("Exp").Value);
        TempData.NextItemID = m_Node.GetNamedItem("NextItemID").Value;

        return TempData;
    }

    /// <summary>
    /// Returns null when no item has this ID.
    /// </summary>
    public ItemData GetItemData(string m_BaseID)
    {
        return DataList.Find(
            m => m.ID == m_BaseID);
    }

    /// <summary>
    /// 내 아이템ID 넣을 시 선행 되어야 할 아이템 주는 함수
    /// </summary>
    /// <param name="m_BaseID"></param>
    /// <returns></returns>
    public ItemData GetpreButItemData(string m_BaseID)
    {
        // A reverse lookup over NextItemID that returns the first match, or null when no item
        // points to m_BaseID.
        return DataList.Find(
            m => m.NextItemID == m_BaseID);
    }

    public List<ItemData> GetLevelItemList(int m_LV)
    {
        // Includes items whose limit equals the level. For example, level 5 returns LimitLV 5
        // items but not LimitLV 6 items.
        return DataList.FindAll(m => m.LimitLV <= m_LV);
    }
}
