/*
 * Keeps session-wide game state in a singleton: the user's data, owned items and pets, the
 * selected marker texts, the mission in progress and the local XML repositories. Sound, effect and
 * power settings are read from and written straight to PlayerPrefs, so they survive restarts.
 * Owned items are split by Type, with 100 and above for placed decorations and below 100 for pet
 * items. Lookups that call LD_ItemData or LD_PetData need those fields assigned first.
 */
using UnityEngine;
using UnityBase.Pattern;
using UnityEngine.UI;
using System.Collections.Generic;

public class GlobalData : Singleton<GlobalData>
{
    public enum ARGameEndState
    {
        NONE,
        CLEAR,
        FAIL,
    }

    public ARGameEndState ClearState;

    public enum LoginType
    {
        GUEST,
        LIIVMATE,
    }

    public LoginType loginType;

    public int VersionCode = 3;
    public string VersionString = "1.0.1";

    public UserData userdata = new UserData();
    public List<CouponData> userCouponData = new List<CouponData>();
    public List<UserItemData> userItemData = new List<UserItemData>();
    public List<UserPetData> userPetData = new List<UserPetData>();

    public string SelectTitle = string.Empty;
    public string SelectReward = string.Empty;
    public string SelectMarkerNo = string.Empty;

    public string _JoinType
    {
        get { return PlayerPrefs.GetString("JoinState"); }
        set { PlayerPrefs.SetString("JoinState", value); }
    }

    public bool NewUser = false;

    /// <summary>
    /// Stored inverted: 1 means off and 0 means on. A key that was never written reads 0, so the
    /// default is on.
    /// </summary>
    public bool _BGState
    {
        get
        {
            if(PlayerPrefs.GetInt("BGState")==1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            if(value)
            { PlayerPrefs.SetInt("BGState", 0); }
            else
            {  PlayerPrefs.SetInt("BGState", 1); }
        }
    }

    /// <summary>
    /// Uses the same inverted storage as _BGState, so it also defaults to on.
    /// </summary>
    public bool _EffectState
    {
        get
        {
            if (PlayerPrefs.GetInt("EffectState") == 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            if (value)
            { PlayerPrefs.SetInt("EffectState", 0); }
            else
            { PlayerPrefs.SetInt("EffectState", 1); }
        }
    }

    /// <summary>
    /// Stored directly, with 1 for on, so a missing key reads 0 and the default is off.
    /// </summary>
    public bool _LowPowerMode
    {
        get
        {
            if (PlayerPrefs.GetInt("LowPowerMode") == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            if (value)
            { PlayerPrefs.SetInt("LowPowerMode", 1); }
            else
            { PlayerPrefs.SetInt("LowPowerMode", 0); }
        }
    }

    public UserMissionData userMissionData;

    /// <summary>
    /// Appends entries unless m_initState is true. Calling it twice without clearing adds duplicate
    /// items.
    /// </summary>
    public void SetUserItemData(JSONObject m_json,bool m_initState=false)
    {
        if(m_initState)
        {
            userItemData.Clear();
        }
        for(int i=0;i<m_json.Count;i++)
        {
            userItemData.Add(new UserItemData(m_json[i]));
        }
    }

    /// <summary>
    /// For each pet marked Selected, calls SetPet on userdata. If several are selected, the last
    /// one in the list wins.
    /// </summary>
    public void SetUserPetData(JSONObject m_json, bool m_initState = false)
    {
        if (m_initState)
        {
            userPetData.Clear();
        }

        Debug.Log(m_json);

        for (int i = 0; i < m_json.list.Count; i++)
        {
            UserPetData Data = new UserPetData(m_json.list[i]);

            userPetData.Add(Data);

            if (Data.Selected)
            {
                Singleton<GlobalData>._Instance.userdata.SetPet(Data.PetType);
            }
        }
    }

    public bool CheckHavePet(int m_selectPetType)
    {
        return userPetData.Exists(m => m.PetType == m_selectPetType);
    }

    public UserItemData GetUserItemData(string m_ID)
    {
        return userItemData.Find(m => m.BaseID == m_ID);
    }

    /// <summary>
    /// Returns true when no item names m_ID as its NextItemID, meaning there is no prerequisite.
    /// Otherwise it returns whether the user owns that prerequisite. Example: if item A has
    /// NextItemID "B", then calling with "B" returns true only when A is owned.
    /// </summary>
    public bool CheckPreButItemData(string m_ID)
    {
        ItemData preBuyItemData = Singleton<GlobalData>._Instance.LD_ItemData.GetpreButItemData(m_ID);
       
        if(preBuyItemData==null)
        {
            return true;
        }
        else
        {
            return userItemData.Exists(m => m.BaseID == preBuyItemData.ID);
        }
       
    }

    public List<UserItemData> GetUserCapenderyItem()
    {
        return userItemData.FindAll(m => m.Type >= 100);
    }

    /// <summary>
    /// These two filters are complementary, so every owned item lands in exactly one of them.
    /// </summary>
    public List<UserItemData> GetUserPetItem()
    {
        return userItemData.FindAll(m => m.Type < 100);
    }

    public List<UserItemData> GetUserEquipPetItem()
    {
        return userItemData.FindAll(m => m.Type < 100 && m.IsUse);
    }

    public List<PetData> GetUserPetData()
    {
        return LD_PetData.GetPetDataList(userPetData);
    }

    /// <summary>
    /// These are not assigned in this class and stay null until something sets them.
    /// </summary>
    public LocalBlockData LD_BlockData;
    public LocalItemData LD_ItemData;
    public LocalExpData LD_ExpData;
    public LocalPetData LD_PetData;
    public LocalMissionTextData LD_MissionTextData;
    public LocalMissionData LD_MissionData;
}
