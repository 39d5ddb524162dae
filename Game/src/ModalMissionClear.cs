/*
 * Shows a modal with the three current missions, the reward value, and a tip and button label that
 * depend on whether every mission is done. The OK button runs a callback the caller passes in.
 * Open keeps one shared instance in the static field: it creates and initializes that instance on
 * first use and reuses it afterwards, then fills it with SetData and activates it. Init must run
 * before SetData, because SetData writes through the fields that Init looks up.
 */
using System;
using UnityBase.Pattern;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;

public class ModalMissionClear : FormBase
{
    /// <summary>
    /// Shared instance reused by every Open; while it is null, the next Open instantiates a fresh
    /// copy.
    /// </summary>
    public static ModalMissionClear _MessageBox;

    private Text TitleText;
    private Text RewardText;
    private Text TipText;
    private Text btnText;

    private Button btn_OK;

    private StampListItem MIssionItem1;
    private StampListItem MIssionItem2;
    private StampListItem MIssionItem3;

    /// <summary>
    /// Starts as an empty handler, but SetData replaces it with the caller's action, which may be
    /// null.
    /// </summary>
    public event Action On_Click_btn_Ok = () =>
    {

    };

    public override void Init()
    {
        // InitState keeps the click listener from being added twice when Init is called again.
        if (!InitState)
        {
            InitState = true;

            btn_OK = transform.Find("btn_OK").GetComponent<Button>();

            TitleText = transform.Find("TitleText").GetComponent<Text>();
            RewardText = transform.Find("RewardText").GetComponent<Text>();
            TipText = transform.Find("TipText").GetComponent<Text>();
            btnText = btn_OK.transform.Find("Text").GetComponent<Text>();

            Transform ItemRoot = transform.Find("ItemRoot");
            MIssionItem1 = ItemRoot.Find("MissionItem1").GetComponent<StampListItem>();
            MIssionItem2 = ItemRoot.Find("MissionItem2").GetComponent<StampListItem>();
            MIssionItem3 = ItemRoot.Find("MissionItem3").GetComponent<StampListItem>();

            btn_OK.onClick.AddListener(() =>
            {
                // This check is needed because SetData sets the handler to null when Open is
                // called without a callback.
                if (this.On_Click_btn_Ok != null)
                {
                    this.On_Click_btn_Ok.Invoke();
                }
            });
        }
    }

    public void Destroy()
    {
        // Only clears the shared reference, so the next Open builds a new instance instead of
        // reusing this one.
        _MessageBox = null;
    }

    private void SetData(bool IsAllClear, Action m_modalEvent)
    {
        // missionList must hold at least three entries, since indexes 0 to 2 fill the three
        // mission rows.
        MIssionItem1.SetData(Singleton<GlobalData>._Instance.userMissionData.missionList[0]);
        MIssionItem2.SetData(Singleton<GlobalData>._Instance.userMissionData.missionList[1]);
        MIssionItem3.SetData(Singleton<GlobalData>._Instance.userMissionData.missionList[2]);

        if (IsAllClear)
        {
            TipText.text = "모든 미션을 완료 하였습니다!!";
            RewardText.text = Singleton<GlobalData>._Instance.userMissionData.Reward.ToString();
            btnText.text = "보상 받기";
        }
        else
        {
            TipText.text = "모든 미션을 완료하면 보상을 받을 수 있어요.";
            RewardText.text = Singleton<GlobalData>._Instance.userMissionData.Reward.ToString();
            btnText.text = "계속 진행";
        }

        // The assignment replaces any handler set by an earlier Open instead of adding to it.
        this.On_Click_btn_Ok = m_modalEvent;
    }

    public static void Open(ModalMissionClear m_modal, bool m_isAllClear, Action m_modalEvent = null)
    {
        if (_MessageBox == null)
        {
            GameObject item = Instantiate(m_modal.gameObject);
            item.transform.SetParent(UIManager._Instance.transform);

            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            _MessageBox = item.GetComponent<ModalMissionClear>();
            _MessageBox.Init();
        }

        _MessageBox.SetData(m_isAllClear, m_modalEvent);
        _MessageBox.gameObject.SetActive(true);
    }
}
