/*
 * Runs the standard game scene. Start wires panel and manager events, then chains server calls:
 * start the session, fetch the ranking, then fetch the event text. The game starts only in the
 * last callback, so play begins after all three replies. On failure the score is recorded for
 * mission "1" and sent to the server, user data is refreshed, and the clear panel opens in its end
 * style. Clear panel buttons refresh user data before loading a scene; pause panel buttons load
 * scenes directly.
 */
using System;
using UnityBase.Pattern;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIGame : UIManager
{
    private GameManger Manager;

    private FormClear ClearPanel;
    private FormPause PausePanel;
    private FormGameScore StatePanel;

    private Button btn_Hint;

    // Use this for initialization
    public void Start()
    {
        Manager = GameManger._Instance;

        ClearPanel = transform.Find("ARGameClearPanel").GetComponent<FormClear>();
        PausePanel = transform.Find("PausePanel").GetComponent<FormPause>();
        StatePanel = transform.Find("GameStatePanel").GetComponent<FormGameScore>();

        // Only the fail event is subscribed in this scene, and the end panel opens from that
        // handler.
        Manager.On_GameFail += Manager_On_GameFail;

        ClearPanel.On_ClickRetryButton += ClearPanel_On_ClickRetryButton;
        ClearPanel.On_CLickExitButton += ClearPanel_On_CLickExitButton;

        StatePanel.Open_PausePanel += StatePanel_Open_PausePanel;

        PausePanel.On_ClickResume += PausePanel_On_ClickResume;
        PausePanel.On_ClickRetry += PausePanel_On_ClickRetry;
        PausePanel.On_CLickExit += PausePanel_On_CLickExit;

        btn_Hint = transform.Find("btn_Hint").GetComponent<Button>();

        // The hint button and the A key in Update both call UseItem.
        btn_Hint.onClick.AddListener(() =>
        {
            GameManger._Instance.UseItem();
        }); //아이템 사용

        //네트워크 연결
        SingletonObject<TNNetworkUtil>._Instance.StandardGameStart("1", () =>
        {
            SingletonObject<TNNetworkUtil>._Instance.GetRanking(1, j =>
            {
                // Takes the entry flagged as the current user; without one the panel is left as it is.
                JSONObject json = j.IsNull ? null : j.list.Find(m => m.GetField("me").b == true);
                if (json != null)
                {
                    // The rank and total arrive as numbers and are cast to int, so a value of 12.0
                    // shows as "12".
                    string Ranking = ((int)json.GetField("rnk").n).ToString();
                    string Total = ((int)json.GetField("tot").n).ToString();

                    transform.Find("RankingPanel").GetComponent<RankingData>().SetData(Ranking, Total);
                }

                SingletonObject<TNNetworkUtil>._Instance.GetGameEventString(gj =>
                {
                    // A null reply or an empty list clears the notice text.
                    if (gj.IsNull || gj.list.Count <= 0)
                    {
                        StatePanel.SetNoticeText(string.Empty);
                    }
                    else
                    {
                        // Takes the first entry whose typ equals 4 and shows its title; with no
                        // such entry, the notice is cleared.
                        JSONObject evJson = gj.list.Find(m => m.GetField("typ").n == 4);

                        if (evJson == null)
                        {
                            StatePanel.SetNoticeText(string.Empty);
                        }
                        else
                        {
                            StatePanel.SetNoticeText(evJson.GetField("title").str);
                        }
                    }

                    GameManger._Instance.GameStart();
                });
            });
        });
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.A)) //아이템 사용
        {
            GameManger._Instance.UseItem();
        }
    }

    #region 일시정지 패널 이벤트

    private void PausePanel_On_ClickResume()
    {
        PausePanel.Close();
    }

    private void PausePanel_On_CLickExit()
    {
        TNSceneManager._Instance.LoadScene(SceneName.s_Navi);
    }

    private void PausePanel_On_ClickRetry()
    {
        TNSceneManager._Instance.LoadScene(SceneName.s_Game);
    }

    #endregion    

    private void StatePanel_Open_PausePanel()
    {
        PausePanel.SetStyle(GameManger.GameType.Standard);
        PausePanel.Open();
    }

    #region 게임 종료 이벤트

    private void Manager_On_GameFail()
    {
        // The score is recorded locally for mission "1" before it is sent along with the used and
        // held gold.
        Singleton<GlobalData>._Instance.userMissionData.SetData("1", Manager._Score);
        SingletonObject<TNNetworkUtil>._Instance.StandardGameEnd("1", Manager._Score, Manager._UseItemGold, Manager._HaveGameGold, () =>
        {
            SingletonObject<TNNetworkUtil>._Instance.GetUserData(false, () =>
            {
                ClearPanel.SetClearStyle(FormClear.ClearStyle.STANDARDEND);
                ClearPanel.Open();
            });
        });
    }

    private void ClearPanel_On_CLickExitButton()
    {
        SingletonObject<TNNetworkUtil>._Instance.GetUserData(false, () =>
        {
            TNSceneManager._Instance.LoadScene(SceneName.s_Navi);
        });
    }

    private void ClearPanel_On_ClickRetryButton()
    {
        // User data is refreshed before the reload, unlike the pause panel retry, which loads the
        // scene at once.
        SingletonObject<TNNetworkUtil>._Instance.GetUserData(false, () =>
        {
            TNSceneManager._Instance.LoadScene(SceneName.s_Game);
        });
    }

    #endregion
}
