/*
 * Shows the end-of-game screen in one of three layouts and forwards its button presses. Init looks
 * up the panels and buttons once, guarded by InitState, and wires the retry, exit and result
 * clicks to public events, while the two share buttons call platform managers directly.
 * SetClearStyle calls Init first, then toggles panels and buttons for the chosen ClearStyle.
 * SetResult stores the reward JSON that the result button later passes to On_ClickResultItem, and
 * it also picks the reward sprite. SetResult does not call Init, so Init or SetClearStyle must
 * have run before it.
 */
using System;
using UnityBase.Pattern;
using UnityBase.Resource;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;

public class FormClear : FormBase
{
    public enum ClearStyle
    {
        /// <summary>
        /// AR로 미션을 완료함
        /// </summary>
        ARCLEAR,
        
        /// <summary>
        /// AR로 미션 실패함
        /// </summary>
        ARFAIL,
        
        /// <summary>
        /// 일반 게임으로 타임아웃
        /// </summary>
        STANDARDEND
    }

    GameObject ClearPanel;
    GameObject FailPanel;

    GameObject ResultPanel;
    GameObject ScorePanel;
    Text ScoreText;
    
    Button btn_Retry;
    Button btn_Exit;
    Button btn_ResultItem;
    Button btn_kakao;
    Button btn_face;
    

    /// <summary>
    /// Reward data kept by SetResult and handed to On_ClickResultItem when the result button is
    /// pressed; it stays null until SetResult has been called.
    /// </summary>
    JSONObject resultjsonData;

    /// <summary>
    /// Each event starts with an empty handler, so the button listeners can invoke it even when
    /// nothing has subscribed.
    /// </summary>
    public event Action On_ClickRetryButton = () =>
    {
        
    };
    public event Action On_CLickExitButton = () =>
    {
        
    };

    public event Action<JSONObject> On_ClickResultItem = m_json =>
    {
        
    };

    public void Awake()
    {

        this.gameObject.name = "ARGameClearPanel";
    }

    public override void Init()
    {
        if (InitState == false)
        {
            InitState = true;
            ClearPanel = transform.Find("ClearBG").gameObject;
            FailPanel = transform.Find("FailBG").gameObject;
            ResultPanel = transform.Find("ResultPanel").gameObject;
            ScorePanel = transform.Find("ScorePanel").gameObject;
            btn_Retry = transform.Find("btn_Retry").GetComponent<Button>();
            btn_Exit = transform.Find("btn_Exit").GetComponent<Button>();
            btn_ResultItem = ResultPanel.gameObject.transform.Find("ResultEffect").GetComponent<Button>();
            ScoreText = ScorePanel.transform.Find("Text").GetComponent<Text>();
            btn_face = transform.Find("btn_face").GetComponent<Button>();
            btn_kakao = transform.Find("btn_kakao").GetComponent<Button>();
            btn_Retry.onClick.AddListener(()=> {
                
                On_ClickRetryButton();
            });

            btn_Exit.onClick.AddListener(()=> {
                
                On_CLickExitButton();
            });

            btn_ResultItem.onClick.AddListener(()=> {

                On_ClickResultItem(resultjsonData);


            });

            // Only Android and iPhone builds send anything; on any other platform the switch
            // matches no case and the click does nothing.
            btn_kakao.onClick.AddListener(() => {

  

                switch(Application.platform)
                {
                    case RuntimePlatform.Android:
                        SingletonObject<AndroidManager>._Instance.KakaoSend();
                        break;
                    case RuntimePlatform.IPhonePlayer:
                        SingletonObject<IOSManager>._Instance.iosKakaoSend();
                        break;
                }

            });

            btn_face.onClick.AddListener(()=> {
                
                Singleton<Face>._Instance.Share();
                
            });
        }
    }

    public void SetClearStyle(ClearStyle style)
    {
        // Init runs first so the panel and button fields are set before they are toggled; on later
        // calls Init returns at once because InitState is already true.
        Init();
        switch (style)
        {
            
            case ClearStyle.ARCLEAR:
                ClearPanel.SetActive(true);
                ClearPanel.transform.Find("Ribbon").Find("Text").GetComponent<Text>().text = "미션성공";
                FailPanel.SetActive(false);
                ScorePanel.SetActive(false);
                ResultPanel.gameObject.SetActive(true);
                btn_Retry.gameObject.SetActive(false);
                btn_Exit.gameObject.SetActive(false);
                btn_face.gameObject.SetActive(false);
                btn_kakao.gameObject.SetActive(false);
                break;
               
                
            case ClearStyle.ARFAIL:
                ClearPanel.SetActive(false);
                FailPanel.SetActive(true);
                ScorePanel.SetActive(false);
                ResultPanel.gameObject.SetActive(false);
                btn_Retry.gameObject.SetActive(true);
                btn_Exit.gameObject.SetActive(true);
                btn_face.gameObject.SetActive(false);
                btn_kakao.gameObject.SetActive(false);
                break;
                
            // Unlike the other two cases, this one does not touch FailPanel or ResultPanel, so
            // they keep whatever state an earlier call left them in. The score shown is read from
            // the game manager at the moment of the call and does not update afterwards.
            case ClearStyle.STANDARDEND:
                ClearPanel.SetActive(true);
                ClearPanel.transform.Find("Ribbon").Find("Text").GetComponent<Text>().text = "타임오버";
                ScorePanel.SetActive(true);
                ScoreText.text = GameManger._Instance._Score.ToString();
                btn_Retry.gameObject.SetActive(true);
                btn_Exit.gameObject.SetActive(true);
                btn_face.gameObject.SetActive(true);
                btn_kakao.gameObject.SetActive(true);
                break;
        }
    }

    public void SetResult(JSONObject m_json)
    {
        resultjsonData = m_json;


        // The numeric typ field is cast to int to choose the sprite: 0, 1 and 2 map to the three
        // reward images, and any other value leaves the current sprite as it was.
        switch ((int)m_json.GetField("typ").n)
        {
            case 0:
                ResultPanel.transform.Find("ResultItem").GetComponent<Image>().sprite = Singleton<ResourceManager>._Instance.Load<Sprite>("Game", "LiveCoin");
                break;
            case 1:
                ResultPanel.transform.Find("ResultItem").GetComponent<Image>().sprite = Singleton<ResourceManager>._Instance.Load<Sprite>("Game", "Coupon");
                break;
            case 2:
                ResultPanel.transform.Find("ResultItem").GetComponent<Image>().sprite = Singleton<ResourceManager>._Instance.Load<Sprite>("Game", "Point");
                break;
        }
    }
    
   
}
