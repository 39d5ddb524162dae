/*
 * Drives the login screen: Start finds three child forms, subscribes to their button events, and
 * each button becomes a login request through TNNetworkUtil. On Android and iOS, Start may run the
 * main login path at once when the platform manager reports auto-run, and on Android it also
 * prompts when permissions are missing. The main path checks that a companion app is installed. If
 * it is, it logs in directly when a stored app id and four PlayerPrefs values are all present, and
 * otherwise asks the platform manager for a token. Every login callback then branches the same
 * way: new users, or users without a join type, go to the terms scene, and the others load their
 * user data before a scene change.
 */
using UnityEngine;
using UnityBase.UI;
using UnityEngine.UI;
public class UILogin : UIManager {

    /// <summary>
    /// Found by child name in Start; if a name does not match the scene hierarchy, Find returns
    /// null and GetComponent throws there.
    /// </summary>
    FormLogin LoginForm;
    FormAppDown AppDownForm;
    FormGuestDown GuestDownForm;

    Text testText;
    
    public void Start()
    {
        LoginForm = transform.Find("FormLogin").GetComponent<FormLogin>();
        AppDownForm = transform.Find("FormDown").GetComponent<FormAppDown>();
        GuestDownForm = transform.Find("FormGuestDown").GetComponent<FormGuestDown>();

        // Wires two buttons on the main form and two on the guest form; the guest form's second
        // button reuses the main login path.
        LoginForm.On_Click_btn_LivLogin += LoginForm_On_Click_btn_LivLogin;
        LoginForm.On_Click_btn_GuestLogin += LoginForm_On_Click_btn_GuestLogin;

        GuestDownForm.On_Click_btn_GuestLogin += GuestDownForm_On_Click_btn_GuestLogin;
        GuestDownForm.On_Click_btn_ZenreroLogin += GuestDownForm_On_Click_btn_ZenreroLogin;

        // Auto-run calls the same handler as a button press, so it also sets the login type and
        // performs the app check. Platforms other than Android and iOS skip auto-login.
        switch (Application.platform)
        {
            //안드로이드
            case RuntimePlatform.Android:
                {
                    //자동로그인
                    if (UnityBase.Pattern.SingletonObject<AndroidManager>._Instance.GetAutoRun())
                    {
                        Debug.Log("in1");
                        LoginForm_On_Click_btn_LivLogin();
                    }
                }
                break;
            //ios
            case RuntimePlatform.IPhonePlayer:
                {
                    if (UnityBase.Pattern.SingletonObject<IOSManager>._Instance.iosGetAutoRun())
                    {
                        LoginForm_On_Click_btn_LivLogin();
                    }
                }
                break;
        }

        // Runs after the auto-login switch, so on Android a login attempt may already be under way
        // when this box appears; its button calls AndroidManager.OpenPermission.
        if(Application.platform == RuntimePlatform.Android && !UnityBase.Pattern.SingletonObject<AndroidManager>._Instance.CheckPermission())
        {
            FormMessageBox.Open(UnityBase.Pattern.Singleton<UnityBase.Resource.ResourceManager>._Instance.Load<FormMessageBox>("UI", "MessageBox"),
                "권한설정 오류", "앱을 실행하는데 있어서 필요한 권한이 부족합니다.", (result) => { UnityBase.Pattern.SingletonObject<AndroidManager>._Instance.OpenPermission(); }, FormMessageBox.modalType.OK);
        }

    }
    public void Update()
    {
        // Escape opens the OK/Cancel quit box only when no message box exists or the shared one is
        // hidden, so repeated presses do not stack boxes; OK quits, and either button hides the
        // box.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (FormMessageBox._MessageBox == null || FormMessageBox._MessageBox.gameObject.activeSelf == false)
            {
                FormMessageBox.Open(UnityBase.Pattern.Singleton<UnityBase.Resource.ResourceManager>._Instance.Load<FormMessageBox>("UI", "MessageBox"),
               "종료", "종료하시겠습니까?", (result) => { if (result == FormMessageBox.btnType.OK)
                   {
                       Application.Quit();
                   }
                   FormMessageBox._MessageBox.gameObject.SetActive(false);
                       }, FormMessageBox.modalType.OKCANCLE);
            }
        }
    }
    /// <summary>
    /// Sets the login type first, so the flag is already LIIVMATE whether the call ends in a direct
    /// login, a token request or the download form.
    /// </summary>
    private void LoginForm_On_Click_btn_LivLogin()
    {
        UnityBase.Pattern.Singleton<GlobalData>._Instance.loginType = GlobalData.LoginType.LIIVMATE;

        Debug.Log("in2");
        //앱체크
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("in3");
            if (UnityBase.Pattern.SingletonObject<AndroidManager>._Instance.CheckApp("com.dratetix.kat.liivmate"))
            {
                Debug.Log("in4");
                //로그인체크
                if (!string.IsNullOrEmpty(GetAppID()) && !string.IsNullOrEmpty(PlayerPrefs.GetString("lm_cid")) &&
                    !string.IsNullOrEmpty(PlayerPrefs.GetString("lm_cust_no")) && !string.IsNullOrEmpty(PlayerPrefs.GetString("lm_appid")) &&
                    !string.IsNullOrEmpty(PlayerPrefs.GetString("lm_membership")))
                {
                    Debug.Log("in5");
                    AutoLivLogin();
                }
                else
                {
                    //앱상품
                    Debug.Log("in6");
                    UnityBase.Pattern.SingletonObject<AndroidManager>._Instance.AccessToken(TNNetworkUtil._AppID);
                }
            }
            else
            {
                //앱 링크
                Debug.Log("in7");
                // Companion app not installed: the download form is shown and no login is
                // attempted.
                AppDownForm.Open();
            }
        }
        else
        {
            if (UnityBase.Pattern.SingletonObject<IOSManager>._Instance.CheckApp())
            {
                if (!string.IsNullOrEmpty(GetAppID()) && !string.IsNullOrEmpty(PlayerPrefs.GetString("lm_cid")) &&
                    !string.IsNullOrEmpty(PlayerPrefs.GetString("lm_cust_no")) && !string.IsNullOrEmpty(PlayerPrefs.GetString("lm_appid")) &&
                    !string.IsNullOrEmpty(PlayerPrefs.GetString("lm_membership")))
                {
                    AutoLivLogin();
                }
                else
                {
                    UnityBase.Pattern.SingletonObject<IOSManager>._Instance.CallTest(TNNetworkUtil._AppID);
                }
            }
            else
            {
                AppDownForm.Open();
            }
        }
    }
    private void LoginForm_On_Click_btn_GuestLogin()
    {
        GuestDownForm.Open();
    }
    /// <summary>
    /// Runs TNNetworkUtil.Init on every call and only then reads the app id, so the value returned
    /// is always the one read after Init.
    /// </summary>
    private string GetAppID()
    {
        TNNetworkUtil.Init();
        return TNNetworkUtil._AppID;
    }

    /// <summary>
    /// Logs only whether the FCM token is present, not the token itself, at error level in both
    /// cases.
    /// </summary>
    private void LogFCMTokenState()
    {
        string token = UnityBase.Pattern.SingletonObject<AndroidManager>._Instance.GetFCMToken();
        Debug.LogError(string.IsNullOrEmpty(token) ? "FCM token missing" : "FCM token received");
    }

    /// <summary>
    /// Same flow as AutoLivLogin, but without its own Init call, and returning users always end in
    /// the navigation scene.
    /// </summary>
    public void LivLogin()
    {
        UnityBase.Pattern.SingletonObject<TNNetworkUtil>._Instance.ZenreroLogin((newUser) =>
        {
            if(Application.platform == RuntimePlatform.Android)
            {
                LogFCMTokenState();
            }
            // A new user, or a returning user with no stored join type, goes to the terms scene.
            // For example, newUser false with an empty _JoinType still goes there, and NewUser
            // records false.
            if (newUser || string.IsNullOrEmpty(UnityBase.Pattern.Singleton<GlobalData>._Instance._JoinType))
            {
                // NewUser keeps the login result so the terms scene can tell the two cases apart.
                UnityBase.Pattern.Singleton<GlobalData>._Instance.NewUser = newUser;
                UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Clause);
            }
            else
            {
                // Returning users load their data first; the scene change runs only inside the
                // GetUserData callback.
                UnityBase.Pattern.SingletonObject<TNNetworkUtil>._Instance.GetUserData(true, () => { UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Navi); });
            }

        });

    }

    /// <summary>
    /// Reached from auto-run and from stored credentials. Unlike LivLogin, it calls Init before
    /// logging in and, for returning users, picks the start scene from the game mode that the
    /// platform manager reports.
    /// </summary>
    public void AutoLivLogin()
    {
        Debug.Log("INx1");
        TNNetworkUtil.Init();
        Debug.Log("INx2");
        UnityBase.Pattern.SingletonObject<TNNetworkUtil>._Instance.ZenreroLogin((newUser) =>
        {
            Debug.Log("INx3");
            if (Application.platform == RuntimePlatform.Android)
            {
                LogFCMTokenState();
            }
            Debug.Log("INx4");
            if (newUser || string.IsNullOrEmpty(UnityBase.Pattern.Singleton<GlobalData>._Instance._JoinType))
            {
                UnityBase.Pattern.Singleton<GlobalData>._Instance.NewUser = newUser;
                UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Clause);
            }
            else
            {
                Debug.Log("INx5");
                UnityBase.Pattern.SingletonObject<TNNetworkUtil>._Instance.GetUserData(true, () => {
                    Debug.Log("INx6");
                    // Game mode strings are matched exactly: "puzzle" loads the game scene,
                    // "blick" the Blik scene, and anything else, including an unknown mode, the
                    // navigation scene. Other platforms skip the mode lookup.
                    switch (Application.platform)
                    {
                        case RuntimePlatform.Android:
                            {
                                switch (UnityBase.Pattern.SingletonObject<AndroidManager>._Instance.GetGameMode())
                                {
                                    case "puzzle":
                                        {
                                            UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Game);
                                        }
                                        break;
                                    case "blick":
                                        {
                                            UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_GameBlik);
                                        }
                                        break;
                                    default:
                                        {
                                            UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Navi);
                                        }
                                        break;
                                }
                            }
                            break;
                        case RuntimePlatform.IPhonePlayer:
                            {
                                switch (UnityBase.Pattern.SingletonObject<IOSManager>._Instance.iosGetGameMode())
                                {
                                    case "puzzle":
                                        {
                                            UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Game);
                                        }
                                        break;
                                    case "blick":
                                        {
                                            UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_GameBlik);
                                        }
                                        break;
                                    default:
                                        {
                                            UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Navi);
                                        }
                                        break;
                                }
                            }
                            break;
                        default:
                            {
                                UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Navi);
                            }
                            break;
                    }
                });
            }
        });
    }


    /// <summary>
    /// The guest form's upgrade button runs the full main login path, including the change of login
    /// type.
    /// </summary>
    private void GuestDownForm_On_Click_btn_ZenreroLogin()
    {
        LoginForm_On_Click_btn_LivLogin();
    }

    private void GuestDownForm_On_Click_btn_GuestLogin()
    {
        // The login type is set to GUEST before the request, and the callback repeats the new-user
        // branching of LivLogin.
        UnityBase.Pattern.Singleton<GlobalData>._Instance.loginType = GlobalData.LoginType.GUEST;
        UnityBase.Pattern.SingletonObject<TNNetworkUtil>._Instance.GuestLogin((newUser) =>
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                LogFCMTokenState();
            }
            if (newUser || string.IsNullOrEmpty(UnityBase.Pattern.Singleton<GlobalData>._Instance._JoinType))
            {
                UnityBase.Pattern.Singleton<GlobalData>._Instance.NewUser = newUser;
                UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Clause);
            }
            else
            {
                UnityBase.Pattern.SingletonObject<TNNetworkUtil>._Instance.GetUserData(true, () => { UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Navi); });
            }
        });
    }
}
