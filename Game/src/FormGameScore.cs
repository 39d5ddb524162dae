/*
 * Shows the in-game HUD: time, score, gold, a notice line and a low-time warning, all updated
 * through GameManger events. Init looks up the widgets, picks the header sprite by ScoreStae and
 * subscribes its handlers. It has no InitState check, so each call subscribes the handlers and the
 * pause listener again.
 */
using System;
using UnityBase.Pattern;
using UnityBase.Resource;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;

public class FormGameScore : FormBase
{
    public bool ScoreStae;

    Text Score;
    Text Time;

    Text Gold;

    Text Notice;

    TimeLimitAnim LimitAnim;

    Button Pause;
    

    public override void Init()
    {
        GameManger manager = GameManger._Instance;
        var Image = this.transform.Find("Image");
        // Without ScoreStae the header shows the time sprite and the score text is hidden below;
        // the image is resized to the sprite's own pixel size.
        var sprite = !ScoreStae? Singleton<ResourceManager>._Instance.Load<Sprite>("UI", "Time") : Singleton<ResourceManager>._Instance.Load<Sprite>("UI", "Score");
        Image.GetComponent<Image>().sprite = sprite;
        Image.GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        Gold = transform.Find("CoinSpcae").Find("Text").GetComponent<Text>();
        Time = transform.Find("Time").GetComponent<Text>();
        Score = transform.Find("Score").GetComponent<Text>();
        Pause = transform.Find("btn_Pause").GetComponent<Button>();
        Notice = transform.Find("NoticeText").Find("Text").GetComponent<Text>();
        LimitAnim = this.transform.Find("TimeLimit").GetComponent<TimeLimitAnim>();

        manager.On_TimeChange += manager_On_TimeChange;
        manager.On_ScoreChange += manager_On_ScoreChange;
        manager.On_GameClear += manager_On_GameClear;

        Pause.onClick.AddListener(() =>
        {
            this.Open_PausePanel();
        });

        GameManger._Instance.On_Change_Gold += _Instance_On_Change_Gold;

        if (!ScoreStae)
        {
            Score.gameObject.SetActive(false);
        }

        // Called with zeros so the label shows the stored user gold before any game gold changes.
        _Instance_On_Change_Gold(0, 0);
    }


    public void SetNoticeText(string Text)
    {
        if(Notice != null)
        {
            Debug.Log(Text);
            this.Notice.text = Text;
        }
    }

    void manager_On_GameClear()
    {

        LimitAnim.gameObject.SetActive(false);
    }

    void manager_On_ScoreChange(int ScoreValue)
    {
        this.Score.text = ScoreValue.ToString();
    }

    public void manager_On_TimeChange(int TimeValue)
    {
        this.Time.text = TimeValue.ToString();
        // At 15 seconds or less the warning animation is shown and its speed follows the remaining
        // time, so 10 gives SetSpeed(10); at 0 it stays visible but its speed is not changed.
        if (TimeValue <= 15)
        {
            if (!LimitAnim.gameObject.activeSelf)
                LimitAnim.gameObject.SetActive(true);

            if(TimeValue != 0)
            {
                LimitAnim.SetSpeed(TimeValue);
            }
        }
        else
        {
            if (LimitAnim.gameObject.activeSelf)
                LimitAnim.gameObject.SetActive(false);
        }
    }

    public event Action Open_PausePanel = () => { };

    void _Instance_On_Change_Gold(int m_useItemGold, int m_haveGameGold)
    {
        // Shown gold is the stored gold plus gold earned in this game minus gold spent on items,
        // so 100 + 20 - 30 gives 90.
        Gold.text = (Singleton<GlobalData>._Instance.userdata.Gold + m_haveGameGold - m_useItemGold).ToString();
    }
    
}
