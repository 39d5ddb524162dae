/*
 * Loads mission titles from XML and looks them up by ID.
 */
using UnityEngine;
using UnityBase.Data;
using System.Xml;

public class MissionTextData
{
    public string ID;
    public string Title;
}

public class LocalMissionTextData : XmlRepository<MissionTextData>
{
    public LocalMissionTextData(TextAsset m_Xml)
    {
        Load(m_Xml);
    }

    protected override MissionTextData CreateData(XmlAttributeCollection m_node)
    {
        MissionTextData TempData = new MissionTextData();

        TempData.ID = m_node.GetNamedItem("ID").Value;
        TempData.Title = m_node.GetNamedItem("Title").Value;

        return TempData;
    }

    /// <summary>
    /// Returns null when no title has this ID.
    /// </summary>
    public MissionTextData GetMissionTextData(string m_id)
    {
        return DataList.Find(m => m.ID == m_id);
    }
}
