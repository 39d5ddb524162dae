/*
 * Settings panel that slides in and out through a UIPanelMoveAnimation child. Init, guarded by
 * InitState, finds the widgets, seeds three toggles from GlobalData, wires every toggle, and makes
 * a pointer click on this object slide the panel shut. It also subscribes to user-data refreshes.
 * Closing takes two steps: a click starts MovePanel.Close, and the form's own Close runs only when
 * the animation reports CloseState true.
 */
using UnityEngine;
using UnityBase.UI;
using UnityEngine.UI;
using UnityBase.Pattern;
using UnityEngine.EventSystems;

public class FormSettings : FormBase
{
    UIPanelMoveAnimation MovePanel;

    /// <summary>
    /// 로그인 정보 텍스트
    /// </summary>
    Text LoginInfoText;
    /// <summary>
    /// 버전 정보 텍스트
    /// </summary>
    Text VersionText;
    /// <summary>
    /// BGM 볼륨 체크박스
    /// </summary>
    Toggle tg_BGM;
    /// <summary>
    /// 이펙트 볼륨 체크박스
    /// </summary>
    Toggle tg_Effect;
    /// <summary>
    /// 절전 모드 체크박스
    /// </summary>
    Toggle tg_LowPower;
    /// <summary>
    /// 푸쉬 승인 상태
    /// </summary>
    Toggle tg_PushState;

    public override void Init()
    {
        if (!InitState)
        {
            InitState = true;
            MovePanel = transform.Find ("MovingPanel").GetComponent<UIPanelMoveAnimation> ();
            MovePanel.On_AnimationMove += MovePanel_On_AnimationMove;

            Transform space = transform.Find("MovingPanel");

            LoginInfoText = space.Find ("LoginInfo").GetComponent<Text> ();
            VersionText = space.Find ("VersionText").GetComponent<Text> ();
            tg_BGM = space.Find ("Tg_BGM").GetComponent<Toggle> ();
            tg_Effect = space.Find ("Tg_Effect").GetComponent<Toggle> ();
            tg_LowPower = space.Find ("Tg_LowPower").GetComponent<Toggle> ();
            tg_PushState = space.Find ("Tg_Push").GetComponent<Toggle> ();

            // These toggles are seeded before their listeners are added, so seeding them calls no
            // handler. The push toggle gets its value later, from the refresh handler.
            tg_BGM.isOn = GlobalData._Instance._BGState;
            tg_Effect.isOn = GlobalData._Instance._EffectState;
            tg_LowPower.isOn = GlobalData._Instance._LowPowerMode;

            tg_BGM.onValueChanged.AddListener ((state) =>
                {
                    OnBGMChange(state);
                });

            tg_Effect.onValueChanged.AddListener ((state) =>
                {
                    OnEffectChange(state);
                });

            tg_LowPower.onValueChanged.AddListener((state) =>
                {
                    OnLowPowerChange(state);
                });

            // When the refresh handler sets tg_PushState.isOn, this listener can fire.
            // OnPushChange then sends nothing, because the value already equals prefAcceptTerms.
            tg_PushState.onValueChanged.AddListener((state) =>
                {
                    OnPushChange(state);
                });

            // This requires an EventTrigger component on the same object, because SetCloseEvent
            // adds a click entry to it.
            SetCloseEvent();

            // Subscribed here once and removed in OnDestroy, so a destroyed form no longer
            // receives refreshes.
            GlobalData._Instance.userdata.On_RefreshData += userdata_On_RefreshData;
            GlobalData._Instance.userdata.Refresh ();
        }
    }

    void userdata_On_RefreshData (UserData m_data)
    {
        LoginInfoText.text = string.Format ("UserName : {0}", m_data.UserName);
        VersionText.text = string.Format ("버전정보 : {0}", "1.0.9");
        // The push toggle mirrors the server-side preference carried in the refreshed user data.
        tg_PushState.isOn = m_data.prefAcceptTerms; 
    }

    void MovePanel_On_AnimationMove (bool CloseState)
    {
        if (CloseState)
        {
            Close ();
        }
    }

    void SetCloseEvent ()
    {
        EventTrigger trigger = GetComponent<EventTrigger> ();

        EventTrigger.Entry entry = new EventTrigger.Entry ();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener ((eventData) =>
        {
            On_Click ();
        });

        trigger.triggers.Add (entry);
    }

    private void On_Click ()
    {
        MovePanel.Close ();
    }

    void OnDestroy ()
    {
        GlobalData._Instance.userdata.On_RefreshData -= userdata_On_RefreshData;
    }


    void OnBGMChange (bool m_state)
    {
        GlobalData._Instance._BGState = m_state;
        // The BGM toggle starts or stops playback immediately. The effect and low-power toggles
        // only store flags in GlobalData.
        if (m_state)
        {
            SoundManager._Instance.PlayBG ();
        }
        else
        {
            SoundManager._Instance.StopBG ();
        }
    }

    void OnEffectChange (bool m_state)
    {
        GlobalData._Instance._EffectState = m_state;
    }

    void OnLowPowerChange (bool m_state)
    {
        GlobalData._Instance._LowPowerMode = m_state;
    }

    void OnPushChange(bool m_state)
    {
        // A request goes out only when the toggle differs from the stored preference.
        // prefAcceptTerms is not written here; user data is fetched again after SetPush's
        // callback.
        if (m_state != GlobalData._Instance.userdata.prefAcceptTerms)
        {
            SingletonObject<TNNetworkUtil>._Instance.SetPush(m_state, () =>
                {
                    SingletonObject<TNNetworkUtil>._Instance.GetUserData(true, () =>
                        {});
                });
        }
    }
}
