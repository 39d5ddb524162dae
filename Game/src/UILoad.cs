/*
 * Boot scene. It sets the screen mode, loads six XML tables into GlobalData, initializes the
 * Android helper on Android, prepares missions, and then asks a status endpoint whether the server
 * is under maintenance. If it is, a message box shows the maintenance window and closing it quits
 * the app. Otherwise the network helper is initialized, the device is registered and the login
 * scene loads.
 */
using System.Collections;
using UnityBase.Pattern;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UILoad : UIManager
{
    // Use this for initialization
    public void Start()
    {
        Screen.SetResolution(1080, 1920, true);

        //데이터 로드
        Singleton<GlobalData>._Instance.LD_BlockData = new LocalBlockData(
            Singleton<UnityBase.Resource.ResourceManager>._Instance.Load<TextAsset>("Xml", "PuzzleBlocks"));

        Singleton<GlobalData>._Instance.LD_ItemData = new LocalItemData(
            Singleton<UnityBase.Resource.ResourceManager>._Instance.Load<TextAsset>("Xml", "Items"));

        Singleton<GlobalData>._Instance.LD_ExpData = new LocalExpData(
            Singleton<UnityBase.Resource.ResourceManager>._Instance.Load<TextAsset>("Xml", "Exp"));

        Singleton<GlobalData>._Instance.LD_PetData = new LocalPetData(
            Singleton<UnityBase.Resource.ResourceManager>._Instance.Load<TextAsset>("Xml", "Pet"));

        Singleton<GlobalData>._Instance.LD_MissionTextData = new LocalMissionTextData(
            Singleton<UnityBase.Resource.ResourceManager>._Instance.Load<TextAsset>("Xml", "Missions"));

        Singleton<GlobalData>._Instance.LD_MissionData = new LocalMissionData(
            Singleton<UnityBase.Resource.ResourceManager>._Instance.Load<TextAsset>("Xml", "MissionScheduler"));

        if (Application.platform == RuntimePlatform.Android)
        {
            SingletonObject<AndroidManager>._Instance.Init();
        }

        // Must follow the LD_MissionData assignment above, since it runs on that object.
        Singleton<GlobalData>._Instance.LD_MissionData.LoadMission();

        GetServerState();
    }

    public void GetServerState()
    {
        string url = "http://203.0.113.10/";
        // The check runs as a coroutine, so Start returns before the server replies.
        StartCoroutine(CheckServerState(url));
    }

    IEnumerator CheckServerState(string url)
    {
        WWW www = new WWW(url);
        // Waits for the request to finish; a failed request leaves text empty, and without a
        // ServerState of "true" the boot goes on.
        yield return www;
        {
            if (www.isDone)
            {
                JSONObject json = new JSONObject(www.text, -2, false, false);
                JSONObject state = json.GetField("ServerState");
                // Only the exact string "true" blocks the boot; a missing field or any other value
                // continues to login.
                if (state != null && state.str == "true")
                    FormMessageBox.Open(Singleton<UnityBase.Resource.ResourceManager>._Instance.Load<FormMessageBox>("UI", "MessageBox"), "서버 점검 안내", string.Format("고객 여러분의 양해 부탁드립니다.\ree 작업일시 : {0} ~ {1}", json.GetField("Begin").str, json.GetField("End").str), (r) => { Application.Quit();
                        return; }, FormMessageBox.modalType.OK);
                else
                {
                    // Network setup happens only after the status check passes, and DeviceAdd must
                    // reply before the login scene loads.
                    TNNetworkUtil.Init();

                    SingletonObject<TNNetworkUtil>._Instance.DeviceAdd(() =>
                    {
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            TNSceneManager._Instance.LoadScene(SceneName.s_LogIn);
                        }
                        else
                        {
                            TNSceneManager._Instance.LoadScene(SceneName.s_LogIn);
                        }
                    });
                }
            }
        }
    }
}
