/*
 * Parses level rows from an XML asset and finds the row for a level by its numeric ID.
 */
using UnityEngine;
using UnityBase.Data;
using System.Xml;

public class ExpData
{
    public string ID;
    public int Exp;
    public int PuzzleMin;
    public int PuzzleMax;
    public int BlikBallCount;
}

public class LocalExpData : XmlRepository<ExpData>
{
    public LocalExpData(TextAsset m_Xml)
    {
        Load(m_Xml);
    }

    protected override ExpData CreateData(XmlAttributeCollection m_Node)
    {
        ExpData TempData = new ExpData();

        TempData.ID = m_Node.GetNamedItem("ID").Value;
        TempData.Exp = int.Parse(m_Node.GetNamedItem("Exp").Value);
        // Note the lowercase "min" in the attribute name.
        TempData.PuzzleMin = int.Parse(m_Node.GetNamedItem("Puzzlemin").Value);
        TempData.PuzzleMax = int.Parse(m_Node.GetNamedItem("PuzzleMax").Value);
        TempData.BlikBallCount = int.Parse(m_Node.GetNamedItem("BlikBallCount").Value);

        return TempData;
    }

    /// <summary>
    /// Compares as strings, so an ID of "01" would not match level 1.
    /// </summary>
    public ExpData GetLevelExpData(int m_LV)
    {
        return DataList.Find(m => m.ID == m_LV.ToString());
    }

    public int GetMaxLevel()
    {
        // Treats the last row's ID as the highest level, which relies on the rows being in
        // ascending order.
        return int.Parse(DataList[DataList.Count - 1].ID);
    }
}
