/*
 * Runs the navigation screen: Start finds thirteen child forms and subscribes to their events, and
 * the handlers open forms, change scenes or call TNNetworkUtil. When the loading panel closes, the
 * pet plays any clear or fail animation left by an AR game. Pending event rewards are then fetched
 * and shown one message box at a time. SendCounter is shared by the reward fetch and the message
 * chain and limits how many follow-up fetches happen. The class also holds the camera view mode,
 * raises On_ChangeCameraMode when it changes, and passes the open state of the base menu to the
 * player marker's zoom and rotate controls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityBase.UI;
using UnityBase.Pattern;
using UnityBase.Resource;
using UnityEngine.UI;
using System;

public class UINavi : UIManager
{

    public enum CameraViewMode
    {
        Nomal,
        Persnal,
        ARView
    }

    /// <summary>
    /// Starts at Nomal, the enum's default value, and changes only through On_ChangeCameraView.
    /// </summary>
    CameraViewMode CVMode;

    public CameraViewMode CameraMode{
        get{
            return CVMode;
        }
    }
    /// <summary>
    /// Starts with an empty delegate, so the event can be raised without a null check even when
    /// nothing is subscribed.
    /// </summary>
    public event Action<CameraViewMode> On_ChangeCameraMode = delegate { };

    FormNaviBase NaviBaseForm;
    FormLoading LoadingForm;
    FormSettings SettingForm;
    FormCoupon CouponForm;
    FormNaviCommentPanel NaviCommentForm;
    FormSelectInterast SelectForm;
    FormNotice NoticeForm;
    FormStamp StampForm;
    FormGameSelect GameSelectForm;
    FormRanking RankingForm;
    FormARInfo ARInfoForm;
    FormNaviGuestDown NaviGuestDown;
    FormEvent EventForm;
    Text PetText;

    /// <summary>
    /// Counts empty reward responses and finished message chains together. A follow-up fetch
    /// happens only while the count is below 3, and nothing in this class resets it.
    /// </summary>
    int SendCounter;


    public void Start()
    {
        NaviBaseForm = transform.Find("FormNaviBase").GetComponent<FormNaviBase>();
        LoadingForm = transform.Find("Loading").GetComponent<FormLoading>();
        SettingForm = transform.Find("SettingsPanel").GetComponent<FormSettings>();
        CouponForm = transform.Find("CouponPanel").GetComponent<FormCoupon>();
        NaviCommentForm = transform.Find("NaviCommentPanel").GetComponent<FormNaviCommentPanel>();
        SelectForm = transform.Find("FormSelectInterast").GetComponent<FormSelectInterast>();
        NoticeForm = transform.Find("FormNotice").GetComponent<FormNotice>();
        StampForm = transform.Find("FormStamp").GetComponent<FormStamp>();
        GameSelectForm = transform.Find("FormGameSelect").GetComponent<FormGameSelect>();
        RankingForm = transform.Find("FormRanking").GetComponent<FormRanking>();
        ARInfoForm = transform.Find("FormARInfo").GetComponent<FormARInfo>();
        NaviGuestDown = transform.Find("FormNaviGuest").GetComponent<FormNaviGuestDown>();
        EventForm = transform.Find("FormEvent").GetComponent<FormEvent>();

        NaviBaseForm.On_Click_btn_Game += NaviBaseForm_On_Click_btn_Game;


        NaviBaseForm.On_Click_btn_Coupon += NaviBaseForm_On_Click_btn_Coupon;
        NaviBaseForm.On_Click_btn_PetRoom += NaviBaseForm_On_Click_btn_PetRoom;
        NaviBaseForm.On_Click_btn_Setting += NaviBaseForm_On_Click_btn_Setting;
        NaviBaseForm.On_Click_btn_Select += NaviBaseForm_On_Click_btn_Select;
        NaviBaseForm.On_Click_btn_Notice += NaviBaseForm_On_Click_btn_Notice;
        NaviBaseForm.On_Click_btn_Stamp += NaviBaseForm_On_Click_btn_Stamp;
        NaviBaseForm.On_Open_Menu_State += NaviBaseForm_On_Open_Menu_State;
        
        SelectForm.On_Click_btn_Select_Send += SelectForm_On_Click_btn_Select_Send;
        

        GameSelectForm.On_Click_btn_Puzzle += GameSelectForm_On_Click_btn_Puzzle;
        GameSelectForm.On_Click_btn_Blik += GameSelectForm_On_Click_btn_Blik;
        GameSelectForm.On_Click_btn_Rank += GameSelectForm_On_Click_btn_Rank;

        NaviCommentForm.On_Click_Btn_Comment += NaviCommentForm_On_Click_Btn_Comment;
        NaviCommentForm.On_Click_btn_Event += NaviCommentForm_On_Click_btn_Event;

        EventForm.On_Click_btn_View += EventForm_On_Click_btn_View;
    }
    /// <summary>
    /// Fetches event rewards, builds one title and one message per reward, and starts the message
    /// chain. Example: three empty responses in a row raise SendCounter to 1, 2 and 3, and the
    /// third one stops the retries.
    /// </summary>
    private void NetResult()
    {
        TNNetworkUtil._Instance.GetEventResult((j) =>
        {
            List<string> messageArray = new List<string>();
            List<string> titleArray = new List<string>();
            if (j.IsNull)
            {
                SendCounter++;
                if (SendCounter < 3)
                    NetResult();
            }
            else
            {
                // Each reward adds exactly one title and one message (the default case adds an
                // empty one), so both lists stay the same length for OnMessage.
                for (int i = 0; i < j.list.Count; i++)
                {
                    JSONObject reward = j.list[i];
                    int cate = (int)reward.GetField("cate").n;
                    string type = reward.GetField("type").str;
                    JSONObject obj_details = reward.GetField("detail");
                    // typ picks the message: 0 coins from amt, 1 a coupon name from cp, 2 points
                    // from pt. Other values add a title with an empty message.
                    int details_typ = (int)obj_details.GetField("typ").n;


                    // The title comes from detail.evt.tit for every reward type.
                    titleArray.Add(obj_details.GetField("evt").GetField("tit").str);

                    switch (details_typ)
                    {
                        case 0:
                            //포인트
                            messageArray.Add(string.Format("{0} 캣코인이 지급되었습니다", (int)(obj_details.GetField("amt").n)));
                            break;
                        case 1:
                            //쿠폰
                            JSONObject obj_coupon = obj_details.GetField("cp");
                            messageArray.Add(string.Format("{0} 쿠폰이 지급되었습니다", obj_coupon.GetField("prdctName").str));
                            break;
                        case 2:
                            //리브포인트
                            JSONObject obj_voucher = obj_details.GetField("pt");
                            messageArray.Add(string.Format("{0}포인트리가 지급되었습니다", (int)obj_voucher.GetField("pntrAmt").n));
                            break;
                        default:
                            messageArray.Add(string.Empty);
                            break;
                    }
                }
                // OnMessage indexes position 0, so an empty list shows nothing.
                if (messageArray.Count > 0)
                {
                    OnMessage(titleArray, messageArray, 0);
                }
            }
        });
    }

    /// <summary>
    /// Shows the message at m_index; on OK it hides the box and shows the next message, and after
    /// the last one another reward fetch may follow. Example: with two messages it shows index 0,
    /// then 1, and when m_index reaches 2 the SendCounter check runs.
    /// </summary>
    private void OnMessage(List<string> TitleMessage,List<string> Message,int m_index)
    {
        FormMessageBox.Open(UnityBase.Pattern.Singleton<UnityBase.Resource.ResourceManager>._Instance.Load<FormMessageBox>("UI", "MessageBox"),
                TitleMessage[m_index], Message[m_index], (result) =>
                {
                    if (result == FormMessageBox.btnType.OK)
                    {
                        FormMessageBox._MessageBox.gameObject.SetActive(false);
                        m_index++;
                        if (m_index != Message.Count)
                        {
                            OnMessage(TitleMessage, Message, m_index);
                        }
                        else
                        {
                            SendCounter++;
                            if (SendCounter < 3)
                                NetResult();
                        }
                    }
                }, FormMessageBox.modalType.OK);
    }

    /// <summary>
    /// Returns false until Start has found the base form.
    /// </summary>
    public bool GetSubbuttonOpend()
    {
        if (NaviBaseForm != null)
            return NaviBaseForm.GetSubButtonOpen();
        return false;
    }

    /// <summary>
    /// Same quit prompt as the login screen; it opens only when no message box is showing.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (FormMessageBox._MessageBox == null || FormMessageBox._MessageBox.gameObject.activeSelf == false)
            {
                FormMessageBox.Open(UnityBase.Pattern.Singleton<UnityBase.Resource.ResourceManager>._Instance.Load<FormMessageBox>("UI", "MessageBox"),
               "종료", "종료하시겠습니까?", (result) =>
               {
                   if (result == FormMessageBox.btnType.OK)
                   {
                       Application.Quit();
                   }
                   FormMessageBox._MessageBox.gameObject.SetActive(false);
               }, FormMessageBox.modalType.OKCANCLE);
            }
        }
    }
    public void OpenARInfo(string m_url,string m_Title)
    {
        ARInfoForm.Open(m_url, m_Title);
    }
    /// <summary>
    /// Opens the comment panel before setting its text; m_json defaults to null.
    /// </summary>
    public void OpenComment(MarkerData data,bool m_state,JSONObject m_json = null)
    {
        if (NaviCommentForm != null)
        {
            NaviCommentForm.Open();
            NaviCommentForm.SetText(data,m_state,m_json);
        }
    }

    /// <summary>
    /// Called from outside to end loading. A clear or fail animation plays once, because ClearState
    /// is reset to NONE right afterwards; any other state plays nothing. The reward fetch starts on
    /// every call, even when SendCounter has reached 3, because NetResult does not check the count
    /// itself.
    /// </summary>
    public void CloseLoadingPanel()
    {
        LoadingForm.Close();
        NaviBaseForm.StartText();
        switch(Singleton<GlobalData>._Instance.ClearState)
        {
            case GlobalData.ARGameEndState.CLEAR:
                PetControll._Instance.PlayAnimation("action_clear");
                Singleton<GlobalData>._Instance.ClearState = GlobalData.ARGameEndState.NONE;
                break;
            case GlobalData.ARGameEndState.FAIL:
                PetControll._Instance.PlayAnimation("action_fail");
                Singleton<GlobalData>._Instance.ClearState = GlobalData.ARGameEndState.NONE;
                break;
        }
        NetResult();
    }

    /// <summary>
    /// Raises On_ChangeCameraMode only when the mode actually changes; asking for the current mode
    /// just logs.
    /// </summary>
    public void On_ChangeCameraView(CameraViewMode ChangeMode)
    {
        if (CVMode != ChangeMode)
        {
            CVMode = ChangeMode;
            On_ChangeCameraMode(CVMode);
        }
        else
            Debug.Log("Now is Same Mode");
    }

    public void RemoveQuestItem(GameObject m_questItem)
    {
        StampForm.RemoveQuestItem(m_questItem);
    }

    private void NaviBaseForm_On_Click_btn_Setting()
    {
        SettingForm.Open();
    }

    private void NaviBaseForm_On_Click_btn_PetRoom()
    {
        Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Lobby);
    }

    private void NaviBaseForm_On_Click_btn_Coupon()
    {
        CouponForm.Open();
    }

    private void NaviBaseForm_On_Click_btn_Game()
    {
        GameSelectForm.Open();
    }
    private void NaviBaseForm_On_Click_btn_Select()
    {
        SelectForm.Open();
    }
    private void NaviBaseForm_On_Click_btn_Stamp()
    {
        StampForm.Open();        
    }
    private void NaviBaseForm_On_Click_btn_Notice()
    {
        NoticeForm.Open();
    }


    /// <summary>
    /// Acts only in Nomal mode. It passes the inverse of the menu state to the marker's zoom
    /// control, and also to its rotate control unless compass rotation mode is on.
    /// </summary>
    private void NaviBaseForm_On_Open_Menu_State(bool state)
    {
        if (CameraMode == CameraViewMode.Nomal)
        {
            NaviManager._Instance._PlayerMarker.tcZoom.SetState(!state);
            if(!NaviManager._Instance._CompasRotationMode)
                NaviManager._Instance._PlayerMarker.tcRotate.SetState(!state);
        }
    }

    /// <summary>
    /// Saves the interests, then reads them back, and closes the form only after both calls have
    /// returned.
    /// </summary>
    private void SelectForm_On_Click_btn_Select_Send(string m_interests)
    {
        TNNetworkUtil._Instance.SetUserInterast(m_interests, () => {
            TNNetworkUtil._Instance.GetUserInterast(()=> { SelectForm.Close(); });
        });
    }

    private void GameSelectForm_On_Click_btn_Puzzle()
    {
        Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Game);
    }

    private void GameSelectForm_On_Click_btn_Blik()
    {
        Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_GameBlik);
    }

    /// <summary>
    /// The ranking form opens only after the ranking for that game type arrives.
    /// </summary>
    private void GameSelectForm_On_Click_btn_Rank(int m_gameType)
    {
        TNNetworkUtil._Instance.GetRanking(m_gameType, (j) =>
        {
            RankingForm.Open(j,m_gameType);
        });
    }

    /// <summary>
    /// When m_state is true, the guest form opens for the marker; when it is false, the comment
    /// result is reported with false and the marker's Type, ano, No and Title.
    /// </summary>
    private void NaviCommentForm_On_Click_Btn_Comment(bool m_state,MarkerData m_data)
    {
        if(m_state)
        {
            NaviGuestDown.Open(m_data);
        }
        else
        {
            NaviManager._Instance.CommentResult(false,m_data.Type, m_data.ano, m_data.No, m_data.Title);
        }
    }

    /// <summary>
    /// Reads evtMessage, evtContent and evtExternURL from the event JSON; the form's View button
    /// later hands a URL back, which opens in the AR info form.
    /// </summary>
    private void NaviCommentForm_On_Click_btn_Event(JSONObject m_json)
    {
        EventForm.SetData(m_json.GetField("evtMessage").str, m_json.GetField("evtContent").str, m_json.GetField("evtExternURL").str);
        EventForm.Open();
    }

    private void EventForm_On_Click_btn_View(string m_url)
    {
        OpenARInfo(m_url, "이벤트 자세히보기");
    }

    /// <summary>
    /// Opens the AR info form with a fixed address and title.
    /// </summary>
    public void TestButton()
    {
        OpenARInfo("https://merchant.example/info.cms?mbrmchNo=000000000000001&XCdntctnt=37.5718688964844&YCdntctnte=126.972503662109", "test");
    }

}
