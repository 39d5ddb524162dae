using System;
using UnityBase.Pattern;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    const string Form = "UILogin/FormLogin/";
    const string Guest = "UILogin/FormGuestDown/";

    /// <summary>The device's guest account, or the partner login stored on the phone, registered with that pet.</summary>
    internal static void AccountWithPet(bool partner, string pet)
    {
        TNNetworkUtil net = SingletonObject<TNNetworkUtil>._Instance;
        bool done = false;
        Action<bool> choose = b => net.SetUserPet(pet, () => done = true);
        if (partner)
        {
            PlayerPrefs.SetString("lm_cid", "cid-77");
            PlayerPrefs.SetString("lm_cust_no", "cust-77");
            PlayerPrefs.SetString("lm_appid", "app-77");
            PlayerPrefs.SetString("lm_membership", "gold");
            TNNetworkUtil.Init();
            net.ZenreroLogin(choose);
        }
        else
        {
            net.GuestLogin(choose);
        }
        for (int i = 0; i < 300 && !done; i++)
        {
            StandIn.Frame();
        }
        Assert.True(done);
    }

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
        AccountWithPet(false, "2");
        GlobalData._Instance._JoinType = "1";
        Boot();
        Run("wait 0.1", "tap " + Form + "btn_GoogleLogin", "tap " + Guest + "btn_GuestLogin");
        WaitFor("s_Navi");
        Assert.Equal(2, GlobalData._Instance.userdata.PetType);
        Assert.Single(GlobalData._Instance.userPetData);
    }

    [Fact]
    public void B3_PartnerLoginStoresTheAnswerAndSignsIn()
    {
        Boot();
        Run("wait 0.1", "tap " + Form + "btn_LiveMateLogin");
        WaitFor("s_Clause");
        Assert.Equal("cid-1001", PlayerPrefs.GetString("lm_cid"));
        Assert.Equal("cust-1001", PlayerPrefs.GetString("lm_cust_no"));
        Assert.Equal("app-1001", PlayerPrefs.GetString("lm_appid"));
        Assert.Equal("basic", PlayerPrefs.GetString("lm_membership"));
        Assert.Equal(GlobalData.LoginType.LIIVMATE, GlobalData._Instance.loginType);
    }

    [Fact]
    public void B3_StoredLoginFromTheGuestFormSignsInWithoutAskingThePartnerApp()
    {
        AccountWithPet(true, "1");
        Boot();
        Run("wait 0.1", "tap " + Form + "btn_GoogleLogin", "tap " + Guest + "btn_ZenreroLogin");
        WaitFor("s_Clause");
        Assert.Equal("cid-77", PlayerPrefs.GetString("lm_cid"));
        Assert.False(GlobalData._Instance.ReLogin);
    }

    [Fact]
    public void B3_WithoutThePartnerAppTheDownloadFormOpensTheStore()
    {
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
        AccountWithPet(true, "1");
        GlobalData._Instance._JoinType = "1";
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
        Assert.False(StandIn.QuitRequested);
        Assert.DoesNotContain("종료하시겠습니까?", Run("show"));
        Assert.Contains("quit", Run("key Escape", "tap UILogin/MessageBox(Clone)/btn_Yes"));
        Assert.True(StandIn.QuitRequested);
    }
}
