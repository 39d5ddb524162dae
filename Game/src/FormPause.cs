/*
 * Pause menu with resume, retry and exit buttons, each of which only raises a matching event for
 * the game to handle. Init wires the buttons once. SetStyle then shows or hides the retry button
 * for the current game type, calling Init first so the buttons are found.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;
using System;
using UnityBase.Resource;

public class FormPause : FormBase
{
    private Button btn_Resume;
    private Button btn_Exit;
    private Button btn_Retry;

    /// <summary>
    /// Each event starts with an empty handler, so the button callbacks can raise it even when no
    /// one has subscribed.
    /// </summary>
    public event Action On_ClickRetry = () => { };

    public event Action On_ClickResume = () => { };
    public event Action On_CLickExit = () => { };

    public FormPause()
    {

    }


    public override void Init()
    {
        if (InitState == false)
        {
            btn_Resume = transform.Find("btn_Resume").GetComponent<Button>();
            btn_Retry = transform.Find("btn_Retry").GetComponent<Button>();
            btn_Exit = transform.Find("btn_Exit").GetComponent<Button>();

            btn_Resume.onClick.AddListener(() =>
            {              
                On_ClickResume();
            });
            btn_Retry.onClick.AddListener(() =>
            {                
                On_ClickRetry();
            });
            btn_Exit.onClick.AddListener(() =>
            {
               
                On_CLickExit();
            });

            // Unlike the other forms, the flag is set only after every button is found and wired.
            InitState = true;
        }
    }

    public void SetStyle(GameManger.GameType Type)
    {
        Init();

        switch (Type)
        {
            //AR 모드일떈 리트라이 버튼 비활성화
            case GameManger.GameType.AR:
                // Game types other than AR and Standard leave the retry button as it was.
                btn_Retry.gameObject.SetActive(false);            
                break;
                //표준모드일땐 리트라이버튼 활성화
            case GameManger.GameType.Standard:
                btn_Retry.gameObject.SetActive(true);            
                break;
        }

    }

}
