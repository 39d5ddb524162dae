/*
 * Runs the block game scene with the same flow as the standard game. It wires the pause and clear
 * forms, starts a session with id "2", fetches ranking 2 and the event text, and starts the game
 * only in the last callback. When the game manager reports the end, the turn count is recorded for
 * mission "2" and sent to the server with the used and held gold. User data is then refreshed and
 * the clear form opens. Clear form buttons refresh user data before loading a scene; pause buttons
 * load at once.
 */
using System;
using TalroDor.BallX;
using UnityBase.Pattern;
using UnityBase.UI;
using UnityEngine;

public class UIGameBlik : UIManager
{
    private FormBlikBase BlikbaseForm;
    private FormPause PauseForm;
    private FormBlikClear BlikClearForm;


    public void Start()
    {

        // 불러오기
        BlikbaseForm = transform.Find("FormBlikBase").GetComponent<FormBlikBase>();
        BlikClearForm = transform.Find("FormBlikClear").GetComponent<FormBlikClear>();
        PauseForm = transform.Find("PausePanel").GetComponent<FormPause>();

        // The game itself runs on GameManager from the BallX namespace, while the pause style
        // below still comes from GameManger.
        GameManager._Instance.On_Game_End += GameManager_On_Game_End;

        BlikbaseForm.On_Click_btn_Pause += BlikbaseForm_On_Click_btn_Pause;

        PauseForm.On_CLickExit += PauseForm_On_CLickExit;
        PauseForm.On_ClickResume += PauseForm_On_ClickResume;
        PauseForm.On_ClickRetry += PauseForm_On_ClickRetry;

        BlikClearForm.On_Click_Btn_Exit += BlikClearForm_On_Click_Btn_Exit;
        BlikClearForm.On_Click_btn_Retry += BlikClearForm_On_Click_btn_Retry;

        SingletonObject<TNNetworkUtil>._Instance.StandardGameStart("2", () =>
        {
            SingletonObject<TNNetworkUtil>._Instance.GetRanking(2, j =>
            {
                // Takes the entry flagged as the current user; without one the panel is left as it is.
                JSONObject json = j.IsNull ? null : j.list.Find(m => m.GetField("me").b == true);
                if (json != null)
                {
                    // The cast to int drops any fractional part of the numeric fields, so 3.0
                    // becomes "3".
                    string Ranking = ((int)json.GetField("rnk").n).ToString();
                    string Total = ((int)json.GetField("tot").n).ToString();

                    transform.Find("RankingPanel").GetComponent<RankingData>().SetData(Ranking, Total);
                }

                SingletonObject<TNNetworkUtil>._Instance.GetGameEventString(gj =>
                {
                    if (gj.IsNull || gj.list.Count <= 0)
                    {
                        BlikbaseForm.SetNoticeText(string.Empty);
                    }
                    else
                    {
                        // The first entry with typ 4 supplies the notice title; when none is
                        // found, the notice is cleared, as it is for an empty reply.
                        JSONObject evJson = gj.list.Find(m => m.GetField("typ").n == 4);

                        if (evJson == null)
                        {
                            BlikbaseForm.SetNoticeText(string.Empty);
                        }
                        else
                        {
                            BlikbaseForm.SetNoticeText(evJson.GetField("title").str);
                        }
                    }

                    // Called last, so play starts only after every reply above has arrived.
                    GameManager._Instance.StartGame();
                });
            });
        });
    }

    private void BlikbaseForm_On_Click_btn_Pause()
    {
        PauseForm.SetStyle(GameManger.GameType.Standard);
        PauseForm.Open();
    }

    #region Pause 패널 이벤트

    private void PauseForm_On_ClickRetry()
    {
        TNSceneManager._Instance.LoadScene(SceneName.s_GameBlik);
    }

    private void PauseForm_On_ClickResume()
    {
        PauseForm.Close();
    }

    private void PauseForm_On_CLickExit()
    {
        TNSceneManager._Instance.LoadScene(SceneName.s_Navi);
    }

    #endregion

    #region ClearForm 이벤트

    private void GameManager_On_Game_End()
    {
        // The turn count, not a score, is what gets recorded and sent as the result.
        Singleton<GlobalData>._Instance.userMissionData.SetData("2", GameManager._Instance._nTurn);
        SingletonObject<TNNetworkUtil>._Instance.StandardGameEnd("2", GameManager._Instance._nTurn, GameManager._Instance._UseItemGold, GameManager._Instance._HaveGameGold, () =>
        {
            SingletonObject<TNNetworkUtil>._Instance.GetUserData(false, () =>
            {
                BlikClearForm.Open();
            });
        });
    }

    private void BlikClearForm_On_Click_btn_Retry()
    {
        SingletonObject<TNNetworkUtil>._Instance.GetUserData(false, () =>
        {
            // The pause retry above reloads this same scene without this refresh.
            TNSceneManager._Instance.LoadScene(SceneName.s_GameBlik);
        });
    }

    private void BlikClearForm_On_Click_Btn_Exit()
    {
        SingletonObject<TNNetworkUtil>._Instance.GetUserData(false, () =>
        {
            TNSceneManager._Instance.LoadScene(SceneName.s_Navi);
        });
    }

    #endregion
}
