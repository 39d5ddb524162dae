/*
 * Runs the AR game scene. On start it finds its four panels, turns the AR camera on or off by the
 * low power setting, subscribes to game and panel events and starts the game. A clear or fail from
 * the game manager is reported to the server; then user data is refreshed, the end state is
 * recorded in GlobalData and the clear panel opens in the matching style. On a clear, the panel
 * waits for the box animation to finish first. Panel buttons resume, show the result panel, or
 * load the retry or navigation scene.
 */
using System.Collections;
using UnityBase.Pattern;
using UnityBase.UI;
using UnityEngine;

public class UIAR : UIManager
{
    [SerializeField]//AR카메라가 들어가야함
    private GameObject ARCamera;

    public GameObject Box;

    private GameManger Manager;

    private FormGameScore FormGameScore;
    private FormClear FormClear;
    private FormPause FormPause;
    private FromResultItem FormResult;

    // Use this for initialization
    public void Start()
    {
        Manager = GameManger._Instance;

        FormGameScore = transform.Find("GameStatePanel").GetComponent<FormGameScore>();
        FormClear = transform.Find("ARGameClearPanel").GetComponent<FormClear>();
        FormPause = transform.Find("PausePanel").GetComponent<FormPause>();
        FormResult = transform.Find("ResultItemPanel").GetComponent<FromResultItem>();

        // Without an assigned camera, the low power setting has no effect here.
        if (ARCamera != null)
        {
            if (Singleton<GlobalData>._Instance._LowPowerMode)
            {
                ARCamera.gameObject.SetActive(false);
            }
            else
            {
                ARCamera.gameObject.SetActive(true);
            }
        }

        Manager.On_GameClear += Manager_On_GameClear;
        Manager.On_GameFail += Manager_On_GameFail;

        FormClear.On_CLickExitButton += FormClear_On_CLickExitButton;
        FormClear.On_ClickRetryButton += FormClear_On_ClickRetryButton;
        FormClear.On_ClickResultItem += OpenResultPanel;

        FormGameScore.Open_PausePanel += OpenPausePanel;

        FormPause.On_ClickResume += FormPause_On_ClickResume;
        FormPause.On_CLickExit += FormPause_On_CLickExit;

        FormGameScore.SetNoticeText(Singleton<GlobalData>._Instance.SelectReward);
        GameManger._Instance.GameStart();
    }

    private void FormPause_On_CLickExit()
    {
        TNSceneManager._Instance.LoadScene(SceneName.s_Navi);
    }

    private void OpenResultPanel(JSONObject m_json)
    {
        FormResult.SetStyle(m_json);
        FormResult.Open();
    }

    private void FormPause_On_ClickResume()
    {
        FormPause.Close();
    }

    private void OpenPausePanel()
    {
        FormPause.SetStyle(GameManger.GameType.AR);
        FormPause.Open();
    }

    private void FormClear_On_ClickRetryButton()
    {
        TNSceneManager._Instance.LoadScene(SceneName.s_ARGame);
    }

    private void FormClear_On_CLickExitButton()
    {
        TNSceneManager._Instance.LoadScene(SceneName.s_Navi);
    }

    private void Manager_On_GameFail()
    {
        // On failure there is no animation: the panel opens as soon as user data is refreshed.
        SingletonObject<TNNetworkUtil>._Instance.ARGameEnd(false, j =>
        {
            SingletonObject<TNNetworkUtil>._Instance.GetUserData(false, () =>
            {
                Singleton<GlobalData>._Instance.ClearState = GlobalData.ARGameEndState.FAIL;
                FormClear.SetClearStyle(FormClear.ClearStyle.ARFAIL);
                FormClear.gameObject.SetActive(true);
            });
        });
    }

    private void Manager_On_GameClear()
    {
        Box.SetActive(true);
        Manager.gameObject.SetActive(false);

        Box.GetComponent<Animator>().Play("Clear");
        // Mission "3" is recorded with a value of 1 for the clear, before the server call.
        Singleton<GlobalData>._Instance.userMissionData.SetData("3", 1);

        // The result JSON passed back here is kept and handed to the clear panel once the
        // animation ends.
        SingletonObject<TNNetworkUtil>._Instance.ARGameEnd(true, j =>
        {
            Debug.LogError(j);
            SingletonObject<TNNetworkUtil>._Instance.GetUserData(false, () =>
            {
                Singleton<GlobalData>._Instance.ClearState = GlobalData.ARGameEndState.CLEAR;
                StartCoroutine(Next(j));
            });
        });
    }

    IEnumerator Next(JSONObject m_json)
    {
        // Polls layer 0 every 0.1 seconds until normalizedTime passes 1, the end of the first
        // play. For a 2-second clip that is after about 2 seconds, so the panel opens within one
        // poll of the end.
        while (Box.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
        {
            yield return new WaitForSeconds(0.1f);

        }
        FormClear.SetClearStyle(FormClear.ClearStyle.ARCLEAR);
        FormClear.SetResult(m_json);
        FormClear.gameObject.SetActive(true);
    }
}
