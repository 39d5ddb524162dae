/*
 * In-game HUD that copies GameManager's gold, line and ball-count events into text fields and
 * forwards the pause and item-use buttons. Init runs once: it finds the child widgets, wires the
 * buttons, subscribes to the three GameManager events and seeds the gold and line texts. The shown
 * gold and the item-use check use the same sum: stored gold plus gold earned this game minus gold
 * spent on items.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.Pattern;
using System;
using UnityBase.UI;
using TalroDor.BallX;

public class FormBlikBase : FormBase
{
    private Text LineText;
    private Text BallCountText;
    private Text CoinText;
    private Text NoticeText;

    private Button btn_UseItem;

    private Button btn_Pause;
    /// <summary>
    /// Starts with an empty handler, so the button listener can invoke it without a null check even
    /// when nothing has subscribed.
    /// </summary>
    public event Action On_Click_btn_Pause = () => { };

    public override void Init()
    {
        if (!InitState)
        {
            InitState = true;

            btn_Pause = transform.Find("btn_Pause").GetComponent<Button>();
            btn_UseItem = transform.Find("btn_UseItem").GetComponent<Button>();
            LineText = transform.Find("LineText").GetComponent<Text>();
            BallCountText = transform.Find("BallCountText").GetComponent<Text>();
            CoinText = transform.Find("CoinSpcae").Find("Text").GetComponent<Text>();
            NoticeText = transform.Find("NoticeText").Find("Text").GetComponent<Text>();

            
            btn_Pause.onClick.AddListener(() => { On_Click_btn_Pause(); });
            btn_UseItem.onClick.AddListener(() => { On_Click_btn_UserItem(); });
        
            GameManager._Instance.On_Change_Gold += _Instance_On_Change_Gold;
            GameManager._Instance.On_Change_Line += _Instance_On_Change_Line;
            GameManager._Instance.On_Change_BallCount += _Instance_On_Change_BallCount;

            // Seeds the texts before any event arrives: gold shows the stored total and line shows
            // 1; the ball count keeps its authored text until its first event.
            _Instance_On_Change_Gold(0, 0);
            _Instance_On_Change_Line(1);
            
        }
    }

    public void SetNoticeText(string m_Message)
    {
        // The null check lets callers set a notice before Init has located the text.
        if (NoticeText != null)
            NoticeText.text = m_Message;
    }

    private void _Instance_On_Change_Gold(int m_useitemGold, int m_haveGameGold)
    {
        // Example: stored 1000, earned 40 and spent 150 shows 890.
        CoinText.text = (Singleton<GlobalData>._Instance.userdata.Gold + m_haveGameGold - m_useitemGold).ToString();
    }

    private void _Instance_On_Change_Line(int m_LineCount)
    {
        LineText.text = m_LineCount.ToString();
    }

    private void _Instance_On_Change_BallCount(int m_BallCount)
    {
        BallCountText.text = m_BallCount.ToString();
    }

    private void On_Click_btn_UserItem()
    {
        // Requires at least 150 available gold; with 1000 + 40 - 150 = 890 available, UseItem
        // runs, while 100 available does nothing.
        if ((Singleton<GlobalData>._Instance.userdata.Gold + GameManager._Instance._HaveGameGold - GameManager._Instance._UseItemGold) >= 150)
            GameManager._Instance.UseItem();
    }

}
