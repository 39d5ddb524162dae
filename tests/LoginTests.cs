/*
 * Covers the login scene's routes. A guest goes to the terms, or to the map once it has accepted
 * the terms and has a pet. The partner login stores its answer, and without the partner app the
 * store opens instead. Also covered are auto-run into a game mode, the permission error and the
 * back key's quit question. AndroidActivity.Settings supplies what the partner app and the device
 * report, and FirstLaunch prepares a returning player.
 */
using UnityBase.Pattern;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    const string Form = "UILogin/FormLogin/";
    const string Guest = "UILogin/FormGuestDown/";

    [Fact]
    public void B2_GuestLoginTakesANewAccountToTheTerms()
    {
        Boot();
        Assert.Contains("btn_GuestLogin", Run("wait 0.1", "tap " + Form + "btn_GoogleLogin", "show"));
        Run("tap " + Guest + "btn_GuestLogin");
        WaitFor("s_Clause");
        Assert.Equal(GlobalData.LoginType.GUEST, GlobalData._Instance.loginType);
    }

    [Fact]
    public void B2_GuestWithTermsAndPetGoesToTheMapWithItsData()
    {
        // FirstLaunch relaunches on the same phone, so the first run's PlayerPrefs are kept and
        // this guest login goes to the map.
        FirstLaunch(false);
        Boot();
        Run("wait 0.1", "tap " + Form + "btn_GoogleLogin", "tap " + Guest + "btn_GuestLogin");
        WaitFor("s_Navi");
        Assert.Equal(1, GlobalData._Instance.userdata.PetType);
        Assert.Single(GlobalData._Instance.userPetData);
    }

    [Fact]
    public void B3_PartnerLoginStoresTheAnswerAndSignsIn()
    {
        Boot();
        Run("wait 0.1", "tap " + Form + "btn_LiveMateLogin");
        WaitFor("s_Clause");
        // The stored lm_cid equals this fixture's Cid, so the answer stored is this test's user.
        Assert.Equal(Cid, PlayerPrefs.GetString("lm_cid"));
        Assert.Equal("cust-1001", PlayerPrefs.GetString("lm_cust_no"));
        Assert.Equal("app-1001", PlayerPrefs.GetString("lm_appid"));
        Assert.Equal("basic", PlayerPrefs.GetString("lm_membership"));
        Assert.Equal(GlobalData.LoginType.LIIVMATE, GlobalData._Instance.loginType);
    }

    [Fact]
    public void B3_StoredLoginFromTheGuestFormSignsInWithoutAskingThePartnerApp()
    {
        FirstLaunch(true);
        // The partner app would now answer with another cid, so a kept lm_cid equal to the first
        // run's Cid shows the stored login was used without asking the app.
        AndroidActivity.Settings["cid"] = "cid-asked";
        Boot();
        Run("wait 0.1", "tap " + Form + "btn_GoogleLogin", "tap " + Guest + "btn_ZenreroLogin");
        WaitFor("s_Navi");
        Assert.Equal(Cid, PlayerPrefs.GetString("lm_cid"));
    }

    [Fact]
    public void B3_WithoutThePartnerAppTheDownloadFormOpensTheStore()
    {
        // With CheckApp false the partner app counts as missing, so its login button opens
        // FormDown instead.
        AndroidActivity.Settings["CheckApp"] = "false";
        Boot();
        Assert.Contains("btn_Down", Run("wait 0.1", "tap " + Form + "btn_LiveMateLogin", "show"));
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=", Run("tap UILogin/FormDown/btn_Down"));
        Assert.False(Host.Commands.Find("UILogin/FormDown").activeSelf);
    }

    [Theory]
    [InlineData("puzzle", "s_Game")]
    [InlineData("blick", "s_GameBlik")]
    [InlineData("", "s_Navi")]
    public void B4_AutoRunSignsInOnLaunchAndOpensTheGameMode(string mode, string scene)
    {
        FirstLaunch(true);
        AndroidActivity.Settings["GetAutoRun"] = "True";
        AndroidActivity.Settings["GetGameMode"] = mode;
        Boot();
        WaitFor(scene);
    }

    [Fact]
    public void B4_MissingPermissionOpensThePermissionSettings()
    {
        AndroidActivity.Settings["CheckPermission"] = "false";
        Boot();
        Assert.Contains("권한설정 오류", Run("wait 0.1", "show"));
        Assert.Contains("android: OpenUserPermission", Run("tap UILogin/MessageBox(Clone)/btn_Yes"));
    }

    [Fact]
    public void B5_BackKeyAsksBeforeQuitting()
    {
        Boot();
        Assert.Contains("종료하시겠습니까?", Run("wait 0.1", "key Escape", "show"));
        Run("tap UILogin/MessageBox(Clone)/btn_No");
        // No keeps the app running and closes the box; a second Escape with Yes prints quit and
        // sets QuitRequested.
        Assert.False(StandIn.QuitRequested);
        Assert.DoesNotContain("종료하시겠습니까?", Run("show"));
        Assert.Contains("quit", Run("key Escape", "tap UILogin/MessageBox(Clone)/btn_Yes"));
        Assert.True(StandIn.QuitRequested);
    }
}
