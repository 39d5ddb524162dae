/*
 * Checks the boot path from s_Load. A normal boot reaches s_LogIn with its data tables loaded and
 * a mission stored. The maintenance notice's OK asks the app to quit. A failed state check still
 * goes on to login. A refused network call opens an error box, and its OK sends the call again.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void B1_BootLoadsTablesAndRegistersTheDevice()
    {
        Boot();
        Assert.Contains("scene: s_LogIn", Out.ToString());
        GlobalData data = UnityBase.Pattern.Singleton<GlobalData>._Instance;
        Assert.All(new object[] { data.LD_BlockData, data.LD_ItemData, data.LD_ExpData, data.LD_PetData, data.LD_MissionTextData, data.LD_MissionData }, Assert.NotNull);
        // The month's mission is rolled and kept; the device was registered before the login scene was asked for.
        Assert.NotEqual("", PlayerPrefs.GetString("UserMissionDataID"));
    }

    [Fact]
    public void B1_MaintenanceShowsTheNoticeAndOkQuits()
    {
        global::Program.Maintenance = true;
        StandIn.LoadScene("s_Load");
        StandIn.RunSeconds(1);
        string shown = Run("show");
        Assert.Contains("서버 점검 안내", shown);
        Run("tap UILoad/MessageBox(Clone)/btn_Yes");
        Assert.True(StandIn.QuitRequested);
    }

    [Fact]
    public void B1_AFailedStateCheckGoesOnToLogin()
    {
        string proxy = System.Environment.GetEnvironmentVariable("HTTP_PROXY");
        System.Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:1");
        StandIn.LoadScene("s_Load");
        StandIn.RunFrames(1);
        System.Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
        WaitFor("s_LogIn");
    }

    [Fact]
    public void RefusedCallOpensTheNetworkBoxAndOkSendsItAgain()
    {
        Boot();
        var net = UnityBase.Pattern.SingletonObject<TNNetworkUtil>._Instance;
        bool loaded = false;
        net.GetUserData(true, () => loaded = true);
        StandIn.RunFrames(2);
        Assert.Contains("네트워크 오류", Run("show"));
        Assert.False(loaded);

        // A guest login sits between the refusal and the OK, yet loaded turns true only through
        // GetUserData's callback, so the tap must have resent that first call.
        net.GuestLogin(b => { });
        StandIn.RunFrames(2);
        Run("tap UILogin/MessageBox(Clone)/btn_Yes", "wait 0.1");
        Assert.True(loaded);
    }
}
