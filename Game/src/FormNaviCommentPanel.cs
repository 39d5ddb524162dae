/*
 * Shows a confirm dialog for a chosen map marker. SetText shows either the start panel (Space) or
 * the no-start panel (Space_No). It fills the title, distance, reward and star shop texts from
 * MarkerData and a JSON reply, and stores a reward summary in GlobalData. Both the yes and no
 * buttons go through On_ButtonClick. The event button raises On_Click_btn_Event with the first
 * reward entry that carried an event message.
 */
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityBase.Pattern;

public class FormNaviCommentPanel : FormBase
{
    /// <summary>
    /// 선택된 마커 데이터
    /// </summary>
    private MarkerData markerData;

    /// <summary>
    /// Holds the first reward entry whose evtMessage is non-empty. It is not cleared when a later
    /// SetText hides the event button.
    /// </summary>
    private JSONObject jsonData;

    /// <summary>
    /// 네비 시작 시 유저에게 보여주는 패널
    /// </summary>
    GameObject NaviOpenInfo;
    /// <summary>
    /// 네비 시작할 수 없을 때 유저에게 보여주는 패널
    /// </summary>
    GameObject NaviCloseInfo;
    /// <summary>
    /// 별조각샵 정보를 보여주는 상위 오브젝트
    /// </summary>
    GameObject StarShopInfoSpace;
    /// <summary>
    /// 타이틀 텍스트
    /// </summary>
    Text TitleText;

    /// <summary>
    /// Gets a fixed prefix followed by each reward item. It is emptied at the start of every
    /// start-panel fill.
    /// </summary>
    Text RewardText;

    Text DistanceText;

    Text StarShopPointInfoText;

    /// <summary>
    /// 시작 버튼
    /// </summary>
    Button btn_Yes;
    /// <summary>
    /// 시작 취소
    /// </summary>
    Button btn_No;
    /// <summary>
    /// 타이틀 패널 이벤트 이동 버튼
    /// </summary>
    Button btn_Event;

    /// <summary>
    /// 타이틀 텍스트
    /// </summary>
    Text No_TitleText;
    /// <summary>
    /// 남은 거리
    /// </summary>
    Text No_DistanceText;
    /// <summary>
    /// 재시퀀스 가능 글 상단에 남은 시간
    /// </summary>
    Text No_TimeText;

    /// <summary>
    /// 네비 시작 콜백
    /// Param1. 네비 시작 여부
    /// Param2. 등록된 정보
    /// </summary>
    public event System.Action<bool, MarkerData> On_Click_Btn_Comment = (bool state, MarkerData data) => { };

    /// <summary>
    /// 타이틀에서 이벤트 버튼 누름
    /// </summary>
    public event System.Action<JSONObject> On_Click_btn_Event = (JSONObject json) => { };

    /// <summary>
    /// The lookups repeat on every call. The star shop text is found under StarInfoSpace, the start
    /// widgets under Space, the no-start widgets under Space_No, and btnEvent directly under this
    /// form.
    /// </summary>
    public override void Init()
    {
        StarShopInfoSpace = transform.Find ("StarInfoSpace").gameObject;
        StarShopPointInfoText = StarShopInfoSpace.transform.Find ("PointText").GetComponent<Text> ();

        NaviOpenInfo = transform.Find("Space").gameObject;
        TitleText = NaviOpenInfo.transform.Find("TitleText").GetComponent<Text>();
        RewardText = NaviOpenInfo.transform.Find("RewardText").GetComponent<Text>();
        DistanceText = NaviOpenInfo.transform.Find("DistanceText").GetComponent<Text>();
        btn_Yes = NaviOpenInfo.transform.Find("yesButton").GetComponent<Button>();
        btn_No = NaviOpenInfo.transform.Find("noButton").GetComponent<Button>();

        NaviCloseInfo = transform.Find("Space_No").gameObject;
        No_TitleText = NaviCloseInfo.transform.Find("TitleText").GetComponent<Text>();
        No_DistanceText = NaviCloseInfo.transform.Find("DistanceText").GetComponent<Text>();
        No_TimeText = NaviCloseInfo.transform.Find("TimeText").GetComponent<Text>();

        btn_Event = transform.Find("btnEvent").GetComponent<Button>();

        // SetText calls Init each time, so the listeners are added on the first call only.
        if (InitState)
        {
            return;
        }
        InitState = true;

        btn_Yes.onClick.AddListener(() =>
            {
                On_ButtonClick(true);
            });

        btn_No.onClick.AddListener(() =>
            {
                On_ButtonClick(false);
            });
        btn_Event.onClick.AddListener (() =>
            {
                // The lambda reads jsonData when the click happens, so it sends whatever the
                // latest SetText stored.
                On_Click_btn_Event(jsonData);
            });
    }

    public void SetText(MarkerData data, bool m_state, JSONObject m_json)
    {
        Init();

        markerData = data;

        // Exactly one of the two panels is visible after these two calls.
        NaviOpenInfo.SetActive(m_state);
        NaviCloseInfo.SetActive(!m_state);


        // The star shop line appears only for markers whose Type is "STAR".
        if(data.Type == "STAR")
        {
            StarShopInfoSpace.SetActive (true);
            // A point string that starts with "." gets a leading zero, so ".5" shows as "0.5%" and
            // "3" shows as "3%".
            if (data.point.Substring (0, 1) == ".") {
                StarShopPointInfoText.text = string.Format ("0{0}% 적립", data.point);
            } else {
                StarShopPointInfoText.text = string.Format ("{0}% 적립", data.point);
            }
            
        }else{
            StarShopInfoSpace.SetActive (false);
        }

		if (m_state)
        {
            TitleText.text = data.Title;
            RewardText.text = string.Empty;
            DistanceText.text = string.Format("{0}m", data.distance);

            // Both a null "reward" and a listCnt of zero or less fall back to the default coin
            // summary and hide the event button.
            JSONObject reward = m_json.GetField("reward");

            if (!reward.IsNull)
            {
                // listCnt only gates this branch. The loop runs over the actual length of
                // rwrdList.
                if (reward.GetField("listCnt").n > 0)
                {
                    RewardText.text = "미션보상:";
                    for (int i = 0; i < reward.GetField("rwrdList").list.Count; i++)
                    {
                        JSONObject json = reward.GetField("rwrdList").list[i];

                        // Only the first entry decides whether the event button shows. Event
                        // messages on later entries are ignored.
                        if (i == 0)
                        {
                            if (json.GetField("evtMessage").IsNull ||
                                string.IsNullOrEmpty(json.GetField("evtMessage").str))
                            {
                                btn_Event.gameObject.SetActive(false);
                            }
                            else
                            {
                                jsonData = json;
                                btn_Event.transform.Find ("Text").GetComponent<Text>().text = json.GetField("evtMessage").str;
                                btn_Event.gameObject.SetActive(true);
                            }
                        }

                        // "C" appends the coupon's prdctName and "P" appends pntrAmt with a point
                        // suffix. Any other typ adds nothing. For example, a "C" entry named X
                        // followed by a "P" entry of 500 yields the prefix, then " X", then " 500"
                        // with the suffix.
                        switch(json.GetField("typ").str)
                        {
                        case "C":
                            JSONObject cponInfo = json.GetField("cponInfo");
                            RewardText.text += string.Format(" {0}", cponInfo.GetField("prdctName").str);
                            break;
                        case "P":
                            JSONObject pntrInfo = json.GetField("pntrInfo");
                            RewardText.text += string.Format(" {0}포인트리", pntrInfo.GetField("pntrAmt").n);
                            break;
                        }

                    }




                    // The finished reward line is copied to GlobalData.SelectReward so that it
                    // outlives this form.
                    GlobalData._Instance.SelectReward = RewardText.text;
                    
                }
                else
                {
                    GlobalData._Instance.SelectReward = string.Format("미션보상 : 캣코인");
                    btn_Event.gameObject.SetActive(false);
                }
            }
            else
            {
                GlobalData._Instance.SelectReward = string.Format("미션보상 : 캣코인");
                btn_Event.gameObject.SetActive(false);
            }
        }
        else
        {
            No_TitleText.text = data.Title;
            No_DistanceText.text = string.Format("{0}m", data.distance);

            btn_Event.gameObject.SetActive(false);

            // The retry time is read from PlayerPrefs under "markerregan" plus the marker number,
            // so marker 12 uses "markerregan12". The stored string is then parsed with
            // DateTime.Parse.
            string TimeID = string.Format("markerregan{0}", data.No);
            string TimeText = PlayerPrefs.GetString(TimeID);

            System.DateTime RetryTime = System.DateTime.Parse(TimeText);
            System.TimeSpan TimeLeft = RetryTime - System.DateTime.Now;

            // TotalMinutes is truncated toward zero, so 9.8 minutes left shows 9. A retry time
            // already past gives 0 or a negative number.
            No_TimeText.text = string.Format("{0}분 후 재탐색 가능", (int)TimeLeft.TotalMinutes);
        }
    }

    /// <summary>
    /// Closes first, then either reports to the caller for a guest account, or sends the choice
    /// through NaviManager.
    /// </summary>
    public void On_ButtonClick(bool State)
    {
        // The form closes before the choice is dispatched on either path.
        Close();

        if (GlobalData._Instance.userdata.loginType == (int)GlobalData.LoginType.GUEST)
        {
            // Both events start with an empty handler, so raising one with no added subscribers
            // does nothing.
            On_Click_Btn_Comment(State, markerData);
        }
        else
        {
            NaviManager._Instance.CommentResult(State, markerData.Type, markerData.ano, markerData.No, markerData.Title);
        }
    }
}
