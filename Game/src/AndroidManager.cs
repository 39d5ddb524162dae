/*
 * Bridges the game to the Android host activity: each public method forwards a call by name to the
 * current Unity player activity and returns its result, and AccessOK turns a reply string into
 * saved login fields before continuing the login UI. Awake fetches the activity reference, so
 * every other method needs Awake to have run first. The object is kept across scene loads.
 */
using UnityEngine;
using System;
using UnityBase.Pattern;
using UnityBase.Resource;
using UnityBase.UI;

public class AndroidManager : SingletonObject<AndroidManager>
{
    AndroidJavaObject curActivity;
    AndroidJavaClass jc;

    public void Awake()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        curActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        DontDestroyOnLoad(this);
    }

    public void Init()
    {
        
    }
    

    /// <summary>
    /// If CheckApp reports the package present, the activity launches it; otherwise the store page
    /// is opened.
    /// </summary>
    public void RunApp(string Pakagename)
    {
        if (CheckApp(Pakagename))
        {
            curActivity.Call("RunApp",Pakagename);
        }
        else
        {
            RunAppStore();
        }
    }

    public void RunAppStore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.partnerapp&hl=ko");
    }

    public bool CheckApp(string Pakagename)
    {
        return curActivity.Call<bool>("CheckApp", Pakagename);
    }

    public void AccessToken(string gameID)
    {
        curActivity.Call("AccessTokenZenreroMate",gameID);
    }

    public void AccessOK(string msg)
    {
        // Parts are read by position, not by key: the value after '=' in each of the first four
        // '&'-separated parts goes to lm_cid, lm_cust_no, lm_appid and lm_membership. For
        // "a=7&b=9&c=3&d=1", lm_cid becomes "7". Fewer than four parts, or a part with no value,
        // throws IndexOutOfRangeException, and the saves after that point are skipped.
        string[] Strparam = msg.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
        PlayerPrefs.SetString("lm_cid", Strparam[0].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1]);
        PlayerPrefs.SetString("lm_cust_no", Strparam[1].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1]);
        PlayerPrefs.SetString("lm_appid", Strparam[2].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1]);
        PlayerPrefs.SetString("lm_membership", Strparam[3].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1]);
        TNNetworkUtil.Init();
        // The current UI manager must be a UILogin; otherwise the as-cast yields null and the next
        // call throws.
        UILogin login = UIManager._Instance as UILogin;
        login.LivLogin();
    }

    public string GetFCMToken()
    {
        return curActivity.Call<string>("GetToken");
    }

    public bool CheckPermission()
    {
        return curActivity.Call<bool>("CheckPermission");
    }

    public void OpenPermission()
    {
          curActivity.Call("OpenUserPermission");
    }

    public bool GetAutoRun()
    {
        // bool.Parse accepts only "true" or "false" in any letter case and throws on any other
        // text from the activity.
        return bool.Parse(curActivity.Call<string>("GetAutoRun"));
       
    }

    public string GetGameMode()
    {
        return curActivity.Call<string>("GetGameMode");
    }

    public void MainMenu()
    {
        TNSceneManager._Instance.LoadScene(SceneName.s_LogIn);
    }


    public string GetpToken()
    {
        return curActivity.Call<string>("GetpToken");
    }

    public string GetRootCheckerResult()
    {
        string result = curActivity.Call<string>("GetRootCheckerResult");
        Debug.LogError(result);
        return result;
    }

    public void KakaoSend()
    {

        curActivity.Call("KakaoSend");
    }
}
