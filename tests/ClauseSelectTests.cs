/*
 * Drives the terms screen (s_Clause) and the start-pet choice (s_Select) through GameTest's
 * ToTerms and ToPetSelect, then host tap, drag and wait commands. The terms tests check which
 * toggles enable OK, where a guest or a partner goes after accepting, and the back button. The pet
 * tests check which pet a drag registers and where the pet row snaps on release.
 */
using Host;
using UnityEngine;
using Xunit;

public class ClauseSelectTests : GameTest
{
    const string Clause = "UIClause/FormClause/";
    const string Select = "UISelect/FormSelectPet/";

    float Row()
    {
        // The local x of the pet row's root: 0 with the first pet centred, -5 with the second, so
        // one pet step is 5 units.
        return Commands.Find(Select + "Pet3DScroll/ObjectRoot").transform.localPosition.x;
    }

    [Fact]
    public void B6_NewGuestReadsAndAcceptsTheTermsAndGoesToPetSelect()
    {
        ToTerms(false);
        // The wait lets the form start before the tap; Item2's button opens the web form, whose
        // title and webview line appear in the same show output.
        string shown = Run("wait 0.1", "tap " + Clause + "Item2/Button", "show");
        Assert.Contains("위치기반 서비스 이용약관 확인 및 동의", shown);
        Assert.Contains("webview: https://m.terms-portal.example:15200/notice/agreement2.html", shown);
        Assert.DoesNotContain("FormClauseWeb", Run("tap UIClause/FormClauseWeb/btn_Back", "show"));
        // A guest sees only two terms; the partner test below also taps Item3.
        Assert.DoesNotContain("Item3", shown);
        Run("tap " + Clause + "Item1/Toggle", "tap " + Clause + "Item2/Toggle", "tap " + Clause + "btn_OK");
        WaitFor("s_Select");
        Assert.Equal("1", GlobalData._Instance._JoinType);
    }

    [Fact]
    public void B6_OkWorksOnlyWhileBothRequiredTermsAreOn()
    {
        ToTerms(false);
        Assert.Contains("btn_OK [Button] [disabled]", Run("wait 0.1", "tap " + Clause + "Item1/Toggle", "show"));
        Assert.DoesNotContain("[disabled]", Run("tap " + Clause + "Item2/Toggle", "show"));
        // Turning Item1 off disables OK again, and a tap on the disabled OK leaves the scene at
        // s_Clause a second later.
        Assert.Contains("btn_OK [Button] [disabled]", Run("tap " + Clause + "Item1/Toggle", "tap " + Clause + "btn_OK", "wait 1", "show"));
        Assert.Equal("s_Clause", StandIn.CurrentScene);
    }

    [Fact]
    public void B6_PartnerWithAPetSendsThePushChoiceAndGoesToTheMap()
    {
        FirstLaunch(true);
        // A new phone has no PlayerPrefs, so the partner who already has a pet is asked for the
        // terms again, then goes straight to the map.
        Relaunch(samePhone: false);
        ToTerms(true);
        Run("wait 0.1", "tap " + Clause + "Item1/Toggle", "tap " + Clause + "Item2/Toggle", "tap " + Clause + "Item3/Toggle", "tap " + Clause + "btn_OK");
        WaitFor("s_Navi");
        Assert.True(GlobalData._Instance.userdata.prefAcceptTerms);
        Assert.Equal(1, GlobalData._Instance.userdata.PetType);
    }

    [Fact]
    public void B6_BackReturnsToLogin()
    {
        ToTerms(false);
        Run("wait 0.1", "tap " + Clause + "TopPanel/btn_Back");
        WaitFor("s_LogIn");
    }

    [Fact]
    public void B7_TheDraggedStartPetIsRegisteredAndTheMapOpens()
    {
        ToPetSelect(false);
        string shown = Run("wait 0.1", "show");
        Assert.Contains("NameText(Clone) [TextMesh \"나비\"]", shown);
        Assert.Contains("NameText(Clone) [TextMesh \"치즈\"]", shown);
        Assert.Contains("Page(Clone)[1] [Toggle on]", Run("drag 800 960 200 960", "wait 1", "show " + Select + "PageIndicator"));
        Run("tap " + Select + "btn_Select");
        WaitFor("s_Navi");
        Assert.Equal(2, GlobalData._Instance.userdata.PetType);
        Assert.Equal(2, Assert.Single(GlobalData._Instance.userPetData).PetType);
    }

    [Fact]
    public void B7_ReleasedRowSnapsToTheNearestPetWithinTheRow()
    {
        ToPetSelect(false);
        // A 100-pixel drag snaps back to 0. A 900-pixel drag left stops at -5, the second pet, and
        // does not go past it. Dragging right again returns to 0.
        Run("drag 600 960 500 960", "wait 1");
        Assert.Equal(0, Row());
        Run("drag 900 960 0 960", "wait 1");
        Assert.Equal(-5, Row());
        Assert.Contains("Page(Clone)[1] [Toggle on]", Run("show " + Select + "PageIndicator"));
        Run("drag 0 960 900 960", "wait 1");
        Assert.Equal(0, Row());
    }
}
