/*
 * Holds the player's profile plus item, pet and mission records built from server JSON. UserData
 * notifies listeners through the base class's Refresh. UserMissionData keeps three mission stamps
 * whose progress lives in GlobalData and writes each change back there. It opens a clear dialog
 * when a stamp reaches its limit, and on full clearance it reports to the server and reloads user
 * data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityBase.Data;
using UnityBase.Resource;



public class UserData : BaseRefreshData<UserData>
{
    public string UserID;
    public string UserName;
    public string state;

    public int Condition;  //컨디션
    public int Exp;        //EXP
    public int LV;         //레벨
    public int Gold;       //골드

    public int PetType;
    public List<string> Interast;  //관심사
    public bool prefAcceptTerms;
    public int loginType;

    public UserData()
    {
        UserID = string.Empty;
        UserName = string.Empty;
        state = string.Empty;
        Condition =80;
        Exp = 50;
        LV = 3;
        Gold = 10000;
        Interast = new List<string> { "Restaurant" };
    }

    /// <summary>
    /// Fills the profile fields without refreshing, replaces the interests, then refreshes once so
    /// listeners see the complete update.
    /// </summary>
    public override void SetData(JSONObject m_data)
    {
        SetUserData(m_data, false);
        SetInterast(m_data.GetField("interestings"));
        Refresh();
    }

    public void SetUserData(JSONObject m_data, bool RefreshState = true)
    {
        // Only "type" is optional here; id, username, state, selectedGameCharacter and
        // gameInventory.gameMoney are read unconditionally.
        UserID = m_data.GetField("id").str;
        UserName = m_data.GetField("username").str;
        state = m_data.GetField("state").str;
        if(m_data.GetField("type") != null)
        {
            Debug.Log(m_data.GetField("type").n);
            loginType = (int)m_data.GetField("type").n;
        }
        
        
        JSONObject jGameChar = m_data.GetField("selectedGameCharacter");
        Exp = (int)jGameChar.GetField("exp").n;
        LV = (int)jGameChar.GetField("lv").n;
        Condition = (int)jGameChar.GetField("cond").n;

        JSONObject jMoney = m_data.GetField("gameInventory").GetField("gameMoney");
        Gold = (int)jMoney.GetField("coin").n;

        // SetData passes false so that Refresh runs only after the interests are loaded too.
        if(RefreshState)
            Refresh();
    }

    void SetInterast(JSONObject m_data)
    {
        // Replaces rather than appends: each element's interesting.name is added in order.
        Interast.Clear();

        for(int i =0; i < m_data.list.Count; i++)
        {
            Interast.Add(m_data[i].GetField("interesting").GetField("name").str);
        }
    }

    public void SetInterastOnly(JSONObject m_data)
    {
        // Same replacement, but for elements whose name field sits at the top level.
        Interast.Clear();

        for (int i = 0; i < m_data.list.Count; i++)
        {
            Interast.Add(m_data[i].GetField("name").str);
        }
    }

    public bool CheckUsePrice(int m_price)
    {
        // The check is inclusive: with Gold 10000, a price of 10000 passes and 10001 fails. No
        // gold is deducted.
        if (m_price <= Gold)
            return true;

        return false;
    }

    public void SetPet(int m_petType)
    {
        PetType = m_petType;
    }

    public void SetExtraData(JSONObject m_json)
    {
        prefAcceptTerms = m_json.GetField("prefAcceptTerms").b;
    }


    public void Refresh()
    {
         base.Refresh(this);
    }

 
    
}

public class UserItemData
{
    public string ID = string.Empty;
    public string BaseID = string.Empty;
    public int Type;
    public bool IsUse;
   
    public UserItemData()
    {

    }
    public UserItemData(JSONObject m_data)
    {
        ID = m_data.GetField("id").str;
        BaseID = m_data.GetField("itemId").str;
        Type = (int)m_data.GetField("type").n;
        IsUse = m_data.GetField("equipOrPlace").b;
    }
}

public class UserPetData
{
    public string ID;
    public int PetType;
    public bool Selected;

    public UserPetData()
    {

    }

    public UserPetData(JSONObject m_json)
    {
        ID = m_json.GetField("id").str;
        // The pet type arrives as text, and int.Parse throws FormatException on non-numeric text.
        PetType = int.Parse(m_json.GetField("type").str);
        Selected = m_json.GetField("selected").b;
    }
   

}

public class UserMissionData
{
    public class UserMission
    {
        /// <summary>
        /// Links each stamp to a slot in GlobalData's mission data: 0 to _UserMissionValue1, 1 to
        /// 2, 2 to 3.
        /// </summary>
        public int index;
        public string missionID;
        public int Value;
        public int LimitValue;
    }
    
    public string ID;
    public int Reward;
    public List<UserMission> missionList = new List<UserMission>();

  
    /// <summary>
    /// Builds the three stamps from the mission definition, taking current progress from GlobalData
    /// and limits from the definition.
    /// </summary>
    public UserMissionData(MissionData m_missionData)
    {
        ID = m_missionData.ID;
        missionList.Clear();
        missionList.Add(new UserMission() { index = 0, missionID = m_missionData.Stamp1ID, Value = GlobalData._Instance.LD_MissionData._UserMissionValue1, LimitValue = m_missionData.Stamp1Value });
        missionList.Add(new UserMission() { index = 1, missionID = m_missionData.Stamp2ID, Value = GlobalData._Instance.LD_MissionData._UserMissionValue2, LimitValue = m_missionData.Stamp2Value });
        missionList.Add(new UserMission() { index = 2, missionID = m_missionData.Stamp3ID, Value = GlobalData._Instance.LD_MissionData._UserMissionValue3, LimitValue = m_missionData.Stamp3Value });
        Reward = m_missionData.reward;
    }

    public void SetData(string m_missionID, int value)
    {

        // An unknown mission ID matches nothing, and the call has no effect.
        UserMissionData.UserMission stamp = missionList.Find((mission) => { return mission.missionID == m_missionID; });

    
        if(stamp != null)
        {
            // wasBelowLimit is true while this stamp was still below its limit before the update.
            bool wasBelowLimit = stamp.LimitValue > stamp.Value;

            // For missions "1" and "2", value is a new total and the higher one is kept; for other
            // missions it is added. With Value 3: for "1", value 4 gives 4 and value 2 keeps 3;
            // for any other ID, value 2 gives 5.
            if (m_missionID == "1" || m_missionID =="2")
            {
                if (stamp.Value < value)
                    stamp.Value = value;
            }
            else
                stamp.Value += value;


            // Writes the new value back to GlobalData so that the next UserMissionData built there
            // starts from it.
            switch (stamp.index)
            {
                case 0: GlobalData._Instance.LD_MissionData._UserMissionValue1 = stamp.Value; break;
                case 1: GlobalData._Instance.LD_MissionData._UserMissionValue2 = stamp.Value; break;
                case 2: GlobalData._Instance.LD_MissionData._UserMissionValue3 = stamp.Value; break;
            }

            Debug.LogError(wasBelowLimit);

            // The dialog opens only on the update that crosses the limit: with limit 5, going from
            // 4 to 5 opens it, but a later 5 to 6 does not.
            if (stamp.LimitValue <= stamp.Value && wasBelowLimit)
            {
                Debug.LogError("In");
                ModalMissionClear frame = ResourceManager._Instance.Load<ModalMissionClear>("UI", "ModalMissionClear");
                ModalMissionClear.Open(frame, IsAllClear(), () =>
                {
            
                    // Checked again when the dialog's callback runs. On full clearance, the server
                    // gets the "v1/v2/v3" values, user data is reloaded, and only then is the box
                    // hidden and ChangeMissionData called.
                    if (IsAllClear())
                    {
                        TNNetworkUtil._Instance.ClearMission(GlobalData._Instance.userMissionData.ID, GetMIsionvalue(),
                        () =>
                        {
                            TNNetworkUtil._Instance.GetUserData(false, () =>
                            {
   
                                    ModalMissionClear._MessageBox.gameObject.SetActive(false);
                                    GlobalData._Instance.LD_MissionData.ChangeMissionData();
                               
                            });

                        });
                    }
                    else
                    {
                        ModalMissionClear._MessageBox.gameObject.SetActive(false);
                    }
                });
            

               
              
            }
        }
        

    }

    public bool IsAllClear()
    {
        for(int i = 0 ; i < missionList.Count; i ++)
        {
            // Every stamp needs Value ≥ LimitValue, and an empty list counts as cleared.
            if(missionList[i].LimitValue > missionList[i].Value)
            {
                return false;
            }
        }
        return true;
    }

    public string GetMIsionvalue()
    {
        // Expects all three stamps; for example, values 5, 3 and 10 give "5/3/10".
        return string.Format("{0}/{1}/{2}", missionList[0].Value, missionList[1].Value, missionList[2].Value);
    }

}
