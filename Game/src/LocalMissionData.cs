/*
 * Loads mission definitions from XML and tracks the player's current mission in PlayerPrefs: its
 * ID, three stamp progress counters and the date it was created. LoadMission keeps the stored
 * mission until the stored year or month falls behind, then draws a new one. ChangeMissionData
 * always draws a new one. Both finish by building GlobalData.userMissionData from the stored ID.
 */
using UnityEngine;
using UnityBase.Data;
using UnityBase.Pattern;
using System.Xml;
using System;

public class MissionData
{

    public string ID;

    public string Stamp1ID;
    public int Stamp1Value;
    public string Stamp2ID;
    public int Stamp2Value;
    public string Stamp3ID;
    public int Stamp3Value;

    public int reward;
}

public class LocalMissionData : XmlRepository<MissionData>
{
    public LocalMissionData(TextAsset m_Xml)
    {
        Load(m_Xml);
    }

    protected override MissionData CreateData(XmlAttributeCollection m_node)
    {
        MissionData Temdata = new MissionData();

        Temdata.ID = m_node.GetNamedItem("ID").Value;
        Temdata.Stamp1ID = m_node.GetNamedItem("Stamp1").Value;
        Temdata.Stamp1Value = int.Parse(m_node.GetNamedItem("Stamp1Value").Value);
        Temdata.Stamp2ID = m_node.GetNamedItem("Stamp2").Value;
        Temdata.Stamp2Value = int.Parse(m_node.GetNamedItem("Stamp2Value").Value);
        Temdata.Stamp3ID = m_node.GetNamedItem("Stamp3").Value;
        Temdata.Stamp3Value = int.Parse(m_node.GetNamedItem("Stamp3Value").Value);

        Temdata.reward = int.Parse(m_node.GetNamedItem("reward").Value);

        return Temdata;
    }

    public MissionData GetMissionData(string m_id)
    {
        return DataList.Find(m => m.ID == m_id);
    }

    private string _DayString
    {
        get { return PlayerPrefs.GetString("DayString"); }
        set { PlayerPrefs.SetString("DayString", value); }
    }

    private string _UserMissionID
    {
        get { return PlayerPrefs.GetString("UserMissionDataID"); }
        set {PlayerPrefs.SetString("UserMissionDataID", value);}
    }

    /// <summary>
    /// Progress for Stamp1, Stamp2 and Stamp3 respectively. CreateMission resets all three to 0.
    /// </summary>
    public int _UserMissionValue1
    {
        get { return PlayerPrefs.GetInt("UserMissionValue1"); }
        set { PlayerPrefs.SetInt("UserMissionValue1", value); }
    }

    public int _UserMissionValue2
    {
        get { return PlayerPrefs.GetInt("UserMissionValue2"); }
        set { PlayerPrefs.SetInt("UserMissionValue2", value); }
    }

    public int _UserMissionValue3
    {
        get { return PlayerPrefs.GetInt("UserMissionValue3"); }
        set { PlayerPrefs.SetInt("UserMissionValue3", value); }
    }

    public void ChangeMissionData()
    {
        CreateMission();
        LoadMissionData();
    }

    public void LoadMission()
    {
        if (CheckMissionDate())
        {
            CreateMission();
        }

        LoadMissionData();
    }

    private void CreateMission()
    {
        // Passing the current ID excludes it, so a forced change always picks a different mission.
        // With only one mission in the data, nothing is left to pick and the indexing throws.
        _UserMissionID = GetRandomMissionID(_UserMissionID);
        _UserMissionValue1 = 0;
        _UserMissionValue2 = 0;
        _UserMissionValue3 = 0;
        SetDayString();
    }

    private string GetRandomMissionID(string m_id="")
    {
        System.Collections.Generic.List<MissionData> TempData = DataList.FindAll(m=>m.ID!=m_id);
        return TempData[UnityEngine.Random.Range(0, TempData.Count)].ID;
    }

    private void LoadMissionData()
    {
        MissionData LocalData = GetMissionData(_UserMissionID);
        // GetMissionData returns null when the stored ID is not in the data, and that null is
        // passed on to UserMissionData.
        Singleton<GlobalData>._Instance.userMissionData = new UserMissionData(LocalData);
    }

    private bool CheckMissionDate()
    {
        string DayString = _DayString;

        // A missing date counts as expired, so the first run creates a mission.
        if (string.IsNullOrEmpty(DayString))
        {
            return true;
        }

        string[] YMD = DayString.Split(new char[] { '/' },StringSplitOptions.RemoveEmptyEntries);

        // The day field is stored but not compared. A new mission comes when the year is behind,
        // or when the month number is smaller than the current one. For example, a stored month of
        // 3 against a current month of 4 returns true.
        if (int.Parse(YMD[0]) < DateTime.Now.Year || int.Parse(YMD[1]) < DateTime.Now.Month)
        {
            return true;
        }

        return false;
    }

    private void SetDayString()
    {
        DateTime DateTempData = DateTime.Now;
        // The parts are written without padding, separated by '/', which is the form
        // CheckMissionDate splits back apart.
        _DayString = string.Format("{0}/{1}/{2}", DateTempData.Year, DateTempData.Month, DateTempData.Day);
    }
}
