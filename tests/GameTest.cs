// Test fixture: the stand-in server runs in the test process; each test starts from a reset engine, fresh
// PlayerPrefs and fresh game singletons, with the host's scene builders, and drives the game with the host's commands.
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static readonly object Gate = new object();
    static bool Started;
    protected readonly StringWriter Out = new StringWriter();
    readonly string Prefs = Path.GetTempFileName();
    /// <summary>This test's user of the partner app.</summary>
    protected readonly string Cid = "cid-" + Guid.NewGuid().ToString("N");

    protected GameTest()
    {
        lock (Gate)
        {
            if (!Started)
            {
                string cert = Path.Combine(Path.GetTempPath(), "game-server-" + Environment.ProcessId + ".pem");
                string proxy = "http://127.0.0.1:" + global::Program.Start(new[] { "--port", "0", "--cert", cert });
                Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
                Environment.SetEnvironmentVariable("HTTPS_PROXY", proxy);
                Environment.SetEnvironmentVariable("SSL_CERT_FILE", cert);
                AppDomain.CurrentDomain.ProcessExit += (s, e) => File.Delete(cert);
                Started = true;
            }
        }
        global::Program.Maintenance = false;
        File.Delete(Prefs);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Prefs);
        Launch();
    }

    /// <summary>The app starts anew: a reset engine with PlayerPrefs read from their file, fresh singletons.</summary>
    void Launch()
    {
        StandIn.Reset();
        AndroidActivity.Settings["cid"] = Cid;
        StandIn.Platform = RuntimePlatform.Android;
        StandIn.Out = Out;
        // Plain-class singletons (GlobalData, TNSceneManager, ...) start anew, as in a new run of the app.
        foreach (Type t in typeof(UILoad).Assembly.GetTypes().Concat(typeof(UnityBase.Pattern.Singleton<>).Assembly.GetTypes()))
        {
            for (Type b = t.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(UnityBase.Pattern.Singleton<>))
                {
                    b.GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
                }
            }
        }
        Scenes.RegisterAll();
    }

    /// <summary>Closes the app and launches it again on the same phone, or on a new one (no PlayerPrefs).</summary>
    protected void Relaunch(bool samePhone = true)
    {
        if (!samePhone)
        {
            File.Delete(Prefs);
        }
        Launch();
    }

    public void Dispose()
    {
        StandIn.Reset();
        File.Delete(Prefs);
    }

    /// <summary>Runs host commands, one a line, and returns what they printed.</summary>
    protected string Run(params string[] lines)
    {
        int from = Out.GetStringBuilder().Length;
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
        return Out.ToString().Substring(from);
    }

    /// <summary>Boots s_Load and runs frames until the login scene is up.</summary>
    protected void Boot()
    {
        StandIn.LoadScene("s_Load");
        WaitFor("s_LogIn");
    }

    /// <summary>A new player's first steps: partner or guest login, up to the terms.</summary>
    protected void ToTerms(bool partner)
    {
        Boot();
        Run(partner ? new[] { "wait 0.1", "tap UILogin/FormLogin/btn_LiveMateLogin" }
            : new[] { "wait 0.1", "tap UILogin/FormLogin/btn_GoogleLogin", "tap UILogin/FormGuestDown/btn_GuestLogin" });
        WaitFor("s_Clause");
    }

    /// <summary>Then both required terms, up to the pet choice.</summary>
    protected void ToPetSelect(bool partner)
    {
        ToTerms(partner);
        Run("wait 0.1", "tap UIClause/FormClause/Item1/Toggle", "tap UIClause/FormClause/Item2/Toggle", "tap UIClause/FormClause/btn_OK");
        WaitFor("s_Select");
    }

    /// <summary>A player's whole first launch, with the first start pet, up to the map; then the app is launched again.</summary>
    protected void FirstLaunch(bool partner)
    {
        ToPetSelect(partner);
        Run("tap UISelect/FormSelectPet/btn_Select");
        WaitFor("s_Navi");
        Relaunch();
    }

    /// <summary>
    /// Boots, signs in as a new guest who has accepted the terms and chosen the first start pet (as B2, B6 and B7
    /// do), then loads that scene.
    /// </summary>
    protected void SignInWithPet(string scene)
    {
        Boot();
        var net = UnityBase.Pattern.SingletonObject<TNNetworkUtil>._Instance;
        bool done = false;
        UnityBase.Pattern.Singleton<GlobalData>._Instance.loginType = GlobalData.LoginType.GUEST;
        net.GuestLogin(b => net.SetUserPet("1", () => net.GetUserData(true, () => done = true)));
        for (int i = 0; i < 300 && !done; i++)
        {
            StandIn.Frame();
        }
        Assert.True(done);
        UnityBase.Pattern.Singleton<GlobalData>._Instance._JoinType = "1";
        UnityBase.Pattern.Singleton<TNSceneManager>._Instance.LoadScene((SceneName)System.Enum.Parse(typeof(SceneName), scene));
        WaitFor(scene);
    }

    /// <summary>Runs frames (at most the given seconds) until that scene is loaded, then one more for its Start.</summary>
    protected void WaitFor(string scene, float seconds = 5)
    {
        for (int i = 0; i < seconds * 30 && StandIn.CurrentScene != scene; i++)
        {
            StandIn.Frame();
        }
        Assert.Equal(scene, StandIn.CurrentScene);
        StandIn.Frame();
    }
}
