/*
 * Gives iOS access to the host app through native functions linked into the app binary via
 * DllImport("__Internal"), one wrapper per function. Exit turns a reply string into saved login
 * fields and continues the login UI. The object is kept across scene loads.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityBase.Pattern;
using UnityBase.UI;

public class IOSManager : SingletonObject<IOSManager>
{

    [DllImport("__Internal")]
    static extern void IOSPluginHelloWorld(string strMessage);

    [DllImport("__Internal")]
    static extern bool CheckliivMate();

    [DllImport("__Internal")]
    static extern void AppStore();

    [DllImport("__Internal")]
    static extern void liivmateRun();

    [DllImport("__Internal")]
    static extern int GetJBResult();

    [DllImport("__Internal")]
    static extern void KakaoSend();

    [DllImport("__Internal")]
    static extern string GetAutoRun();

    [DllImport("__Internal")]
    static extern string GetGameMode();

    public void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void CallTest(string m_appID)
    {
           IOSPluginHelloWorld(m_appID);
    }

    public bool CheckApp()
    {
        return CheckliivMate();
    }

    public void RunLiivmate()
    {
        liivmateRun();
    }

    public void RunAppStore()
    {
        AppStore();
    }

    public void Exit(string msg)
    {
       
        Debug.Log("dkdkdk");
       
        // Parsed like the Android reply: by position, the value after '=' in each of the first
        // four '&'-separated parts goes to the four lm_ keys. Fewer parts throw
        // IndexOutOfRangeException.
        string[] Strparam = msg.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
       

        PlayerPrefs.SetString("lm_cid", Strparam[0].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1]);
        PlayerPrefs.SetString("lm_cust_no", Strparam[1].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1]);
        PlayerPrefs.SetString("lm_appid", Strparam[2].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1]);
        PlayerPrefs.SetString("lm_membership", Strparam[3].Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1]);
        TNNetworkUtil.Init();
        UILogin login = UIManager._Instance as UILogin;
        login.LivLogin();
    }

    public string GetJBScannerResult()
    {
        // The native integer is returned as decimal text, so 0 becomes "0".
        return GetJBResult().ToString();
        
    }

    public void iosKakaoSend()
    {
        KakaoSend();
    }

    public bool iosGetAutoRun()
    {
       // Throws FormatException unless the native string is "true" or "false" in any letter case.
       return bool.Parse(GetAutoRun());
    }


    public string iosGetGameMode()
    {
        return GetGameMode();

    }
}
