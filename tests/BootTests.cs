using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void B1_BootLoadsTablesAndRegistersTheDevice()
    {
        Boot();
        Assert.Contains("scene: s_LogIn", Out.ToString());
        Assert.NotNull(UnityBase.Pattern.Singleton<GlobalData>._Instance.LD_PetData);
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
}
