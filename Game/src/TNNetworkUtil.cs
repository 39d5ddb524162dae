using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityBase.Pattern;
using UnityBase.Resource;

/// <summary>
/// Game server client. Every call POSTs a form to Constant.GetUrl(path) and hands the reply's data to
/// its callback. A failed request or a non-zero code opens the network message box; OK sends it again.
/// Kept across scenes, so the login token stays for the later calls.
/// </summary>
public class TNNetworkUtil : SingletonObject<TNNetworkUtil>
{
    public static string _AppID = string.Empty;

    static string Cid = string.Empty;
    static string CustNo = string.Empty;
    static string Membership = string.Empty;

    string Token = string.Empty;

    public void Awake()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Reads the partner login that AndroidManager.AccessOK / IOSManager.Exit stored; empty until then.
    /// </summary>
    public static void Init()
    {
        _AppID = PlayerPrefs.GetString("lm_appid");
        Cid = PlayerPrefs.GetString("lm_cid");
        CustNo = PlayerPrefs.GetString("lm_cust_no");
        Membership = PlayerPrefs.GetString("lm_membership");
    }

    #region 통신

    void Send(string m_path, WWWForm m_form, Action<JSONObject> m_result)
    {
        StartCoroutine(Post(m_path, m_form, m_result));
    }

    IEnumerator Post(string m_path, WWWForm m_form, Action<JSONObject> m_result)
    {
        Dictionary<string, string> headers = m_form.headers;
        if (!string.IsNullOrEmpty(Token))
        {
            headers["Authorization"] = "Bearer " + Token;
        }

        WWW www = new WWW(Constant.GetUrl(m_path), m_form.data, headers);
        yield return www;

        JSONObject json = string.IsNullOrEmpty(www.error) ? new JSONObject(www.text) : null;
        JSONObject code = json == null ? null : json.GetField("code");

        if (code == null || code.n != 0)
        {
            Debug.LogError(string.Format("{0} : {1} {2}", m_path, www.error, www.text));
            // The same request goes out again on OK; Cancel only closes the box.
            FormMessageBox.Open(ResourceManager._Instance.Load<FormMessageBox>("UI", "MessageBox"), "네트워크 오류",
                "서버와 통신이 원활하지 않습니다.\n다시 시도하시겠습니까?", (r) =>
                {
                    FormMessageBox._NetCheckErrorBox.gameObject.SetActive(false);
                    if (r == FormMessageBox.btnType.OK)
                    {
                        Send(m_path, m_form, m_result);
                    }
                }, FormMessageBox.modalType.NET);
            yield break;
        }

        m_result(json.GetField("data"));
    }

    WWWForm Form(params string[] m_fields)
    {
        WWWForm form = new WWWForm();
        for (int i = 0; i < m_fields.Length; i += 2)
        {
            form.AddField(m_fields[i], m_fields[i + 1]);
        }
        return form;
    }

    #endregion

    #region 로그인

    public void DeviceAdd(Action m_result)
    {
        string pushToken = Application.platform == RuntimePlatform.Android ? SingletonObject<AndroidManager>._Instance.GetFCMToken() : string.Empty;
        Send(Constant.DeviceAdd, Form("deviceId", SystemInfo.deviceUniqueIdentifier, "pushToken", pushToken), j => m_result());
    }

    /// <summary>
    /// Partner login with the values Init loaded; the callback gets true for a new user (no pet yet).
    /// </summary>
    public void ZenreroLogin(Action<bool> m_result)
    {
        Send(Constant.LivLogin, Form("deviceId", SystemInfo.deviceUniqueIdentifier, "cid", Cid, "custNo", CustNo, "appId", _AppID, "membership", Membership), j => OnLogin(j, m_result));
    }

    public void GuestLogin(Action<bool> m_result)
    {
        Send(Constant.GuestLogin, Form("deviceId", SystemInfo.deviceUniqueIdentifier), j => OnLogin(j, m_result));
    }

    void OnLogin(JSONObject m_data, Action<bool> m_result)
    {
        Token = m_data.GetField("token").str;
        m_result(m_data.GetField("newUser").b);
    }

    #endregion

    #region 유저

    /// <summary>
    /// Loads the user. With m_reload the item and pet lists are emptied and filled again; otherwise
    /// they stay as they are. Listeners are refreshed once, when everything is set.
    /// </summary>
    public void GetUserData(bool m_reload, Action m_result)
    {
        Send(Constant.GetUser, Form(), j =>
        {
            GlobalData data = Singleton<GlobalData>._Instance;
            if (m_reload)
            {
                data.SetUserItemData(j.GetField("items"), true);
                data.SetUserPetData(j.GetField("pets"), true);
            }
            data.userdata.SetExtraData(j);
            data.userdata.SetData(j);
            m_result();
        });
    }

    public void SetPush(bool m_state, Action m_result)
    {
        Send(Constant.SetPush, Form("accept", m_state ? "true" : "false"), j => m_result());
    }

    /// <summary>
    /// m_interests is the names joined with commas, e.g. "a,b,".
    /// </summary>
    public void SetUserInterast(string m_interests, Action m_result)
    {
        Send(Constant.SetUserInterast, Form("interests", m_interests), j => m_result());
    }

    public void GetUserInterast(Action m_result)
    {
        Send(Constant.GetUserInterast, Form(), j =>
        {
            Singleton<GlobalData>._Instance.userdata.SetInterastOnly(j);
            Singleton<GlobalData>._Instance.userdata.Refresh();
            m_result();
        });
    }

    public void GetArGameLog(Action<JSONObject> m_result)
    {
        Send(Constant.GetLog, Form(), m_result);
    }

    public void GetEventResult(Action<JSONObject> m_result)
    {
        Send(Constant.GetEventResult, Form(), m_result);
    }

    public void GetGameEventString(Action<JSONObject> m_result)
    {
        Send(Constant.GetGameEvetn, Form(), m_result);
    }

    #endregion

    #region 펫, 상점

    public void SetUserPet(string m_type, Action m_result)
    {
        Send(Constant.SetPet, Form("type", m_type), j => m_result());
    }

    public void UsePetFood(string m_food, Action m_result)
    {
        Send(Constant.UsePetFood, Form("food", m_food), j => m_result());
    }

    public void BuyItem(string m_itemID, Action m_result)
    {
        Send(Constant.BuyItem, Form("itemId", m_itemID), j => m_result());
    }

    public void ChangeCapendery(string m_itemID, Action m_result)
    {
        Send(Constant.ChangeCapendery, Form("itemId", m_itemID), j => m_result());
    }

    public void ChangeCostume(string m_itemID, Action m_result)
    {
        Send(Constant.ChangeCostume, Form("itemId", m_itemID), j => m_result());
    }

    #endregion

    #region 게임

    /// <summary>
    /// m_game is "1" for the puzzle and "2" for the brick ball.
    /// </summary>
    public void StandardGameStart(string m_game, Action m_result)
    {
        Send(Constant.GameStandardStart, Form("game", m_game), j => m_result());
    }

    public void StandardGameEnd(string m_game, int m_score, int m_useGold, int m_haveGold, Action m_result)
    {
        Send(Constant.GameStandardEnd, Form("game", m_game, "score", m_score.ToString(), "useGold", m_useGold.ToString(), "haveGold", m_haveGold.ToString()), j => m_result());
    }

    public void GetRanking(int m_game, Action<JSONObject> m_result)
    {
        Send(Constant.GetRanking, Form("game", m_game.ToString()), m_result);
    }

    public void ARGameStart(string m_no, string m_type, string m_ano, string m_name, Action m_result)
    {
        Send(Constant.GameARStart, Form("no", m_no, "typ", m_type, "ano", m_ano, "nm", m_name), j => m_result());
    }

    /// <summary>
    /// Ends the round at the selected marker. The reply's regen (when the marker opens again) is kept
    /// under markerregan{no} for NaviManager and FormNaviCommentPanel.
    /// </summary>
    public void ARGameEnd(bool m_clear, Action<JSONObject> m_result)
    {
        string no = Singleton<GlobalData>._Instance.SelectMarkerNo;
        Send(Constant.GameAREnd, Form("no", no, "clear", m_clear ? "true" : "false"), j =>
        {
            JSONObject regen = j.IsNull ? null : j.GetField("regen");
            if (regen != null && !string.IsNullOrEmpty(regen.str))
            {
                PlayerPrefs.SetString(string.Format("markerregan{0}", no), DateTime.Parse(regen.str, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                PlayerPrefs.Save();
            }
            m_result(j);
        });
    }

    public void ClearMission(string m_missionID, string m_values, Action m_result)
    {
        Send(Constant.ClearMission, Form("missionId", m_missionID, "values", m_values), j => m_result());
    }

    public void GetQuestList(Action<JSONObject> m_result)
    {
        Send(Constant.GetQuest, Form(), m_result);
    }

    public void ClearQuest(string m_questID, Action<JSONObject> m_result)
    {
        Send(Constant.ClearQuest, Form("evtNo", m_questID), m_result);
    }

    #endregion

    #region 마커

    public void GetNaviMarkerData(float m_latitude, float m_longitude, Action<JSONObject> m_result)
    {
        Send(Constant.GetNaviMarker, Form("lat", m_latitude.ToString(CultureInfo.InvariantCulture), "lng", m_longitude.ToString(CultureInfo.InvariantCulture)), m_result);
    }

    public void GetMarkerInfo(MarkerData m_data, Action<JSONObject> m_result)
    {
        Send(Constant.GetMarekrInfo, Form("no", m_data.No), m_result);
    }

    #endregion
}
