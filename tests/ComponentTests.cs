/*
 * Watches UI components change over frames in the scenes that host them. These are the loading
 * spinner, the login background, the puzzle time warning, the AR clear panel, the map's interest
 * icon, notice and AR camera, and the pet's blink. Over steps the engine frame by frame and keeps
 * each change of a read value as short text. Each test then compares a brief sequence of states
 * rather than every frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Host;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>W1: the UI components where their host scenes place them, each seen changing over frames.</summary>
public class ComponentTests : GameTest
{
    static Transform Find(string path) => Commands.Find(path).transform;

    /// <summary>The value read after each frame for that many seconds, with repeats left out.</summary>
    static List<string> Over(float seconds, Func<object> read)
    {
        List<string> seen = new List<string>();
        // Reads seconds * 30 frames, for example 60 reads for 2 seconds.
        for (int i = 0; i < seconds * 30; i++)
        {
            StandIn.Frame();
            // The invariant 0.## format turns 1.1999 into "1.2" and 0.5 into "0.5", so values
            // match the tests' literals and tiny float noise is not counted as a change.
            string value = string.Format(CultureInfo.InvariantCulture, "{0:0.##}", read());
            // A value is added only when it differs from the last one kept, so a value that comes
            // back later, like loading1, appears again.
            if (seen.Count == 0 || seen[seen.Count - 1] != value)
            {
                seen.Add(value);
            }
        }
        return seen;
    }

    [Fact]
    public void W1_LoadingSpinnerCyclesItsSprites()
    {
        Boot();
        GameObject loading = UIManager._Instance.SetSceneLoading("UI", "ClosedLoading", -50);
        Image spinner = loading.transform.Find("SpriteAnim").GetComponent<Image>();
        List<string> seen = Over(2, () => spinner.sprite.name);
        // Eight sprites and then loading1 again show that the cycle wraps around.
        Assert.Equal(new[] { "loading1", "loading2", "loading3", "loading4", "loading5", "loading6", "loading7", "loading8", "loading1" }, seen.Take(9));
    }

    [Fact]
    public void W1_LoginBackgroundScrollsSideways()
    {
        Boot();
        Assert.Contains("BG [RawImage uv 0 0]", Run("wait 0.5", "show UILogin/BG"));
        Assert.Contains("BG [RawImage uv 0.1 0]", Run("wait 1", "show UILogin/BG"));
        Assert.Contains("BG [RawImage uv 0.2 0]", Run("wait 1", "show UILogin/BG"));
    }

    [Fact]
    public void W1_PuzzleTimeWarningPlaysFasterAsTimeRunsOut()
    {
        SignInWithPet("s_Game");
        Transform limit = Find("UIGame/GameStatePanel/TimeLimit");
        // 0 while the warning is hidden; once shown, the read is the inverse of the animation
        // speed, so 15, 14, 13, 12 mean the speed grows as time runs out.
        List<string> seen = Over(9, () => limit.gameObject.activeSelf ? 1 / limit.GetComponent<Animation>()["LimitAnim"].speed : 0);
        Assert.Equal(new[] { "0", "15", "14", "13", "12" }, seen.Take(5));
    }

    [Fact]
    public void W1_ArClearPanelTurnsPulsesAndFades()
    {
        SignInWithPet("s_ARGame");
        FormClear clear = Find("UIAR/ARGameClearPanel").GetComponent<FormClear>();
        clear.SetClearStyle(FormClear.ClearStyle.ARCLEAR);
        clear.gameObject.SetActive(true);
        Transform light = Find("UIAR/ARGameClearPanel/ClearBG/Light");
        // 30 distinct angles in 30 frames mean the light turns on every frame.
        Assert.Equal(30, Over(1, () => light.localEulerAngles.z).Count);
        Transform pulse = Find("UIAR/ARGameClearPanel/ResultPanel/ResultEffect");
        List<string> scale = Over(1, () => pulse.localScale.x);
        // The value after 1.2 is 1.19, so the pulse turns back down at its peak.
        Assert.True(scale.Count > 20 && scale[scale.IndexOf("1.2") + 1] == "1.19");
        Image hint = Find("UIAR/ARGameClearPanel/ResultPanel/TouchHint").GetComponent<Image>();
        List<string> alpha = Over(1, () => hint.color.a);
        Assert.True(alpha.Count > 20 && alpha.Contains("0.5"));
        Assert.Equal(1f, hint.color.r);
    }

    [Fact]
    public void W1_MapInterestsFadeNoticeUnfoldsArCameraKeepsLevel()
    {
        SignInWithPet("s_Navi");
        Run("gps 37.5718 126.9725", "wait 3", "tap UINavi/FormNaviBase/btn_Select", "wait 0.5");
        const string Travel = "UINavi/FormSelectInterast/subFormInterest/Travel";
        Image icon = Find(Travel + "/Icon").GetComponent<Image>();
        Run("tap " + Travel);
        List<string> fade = Over(2, () => icon.color.r);
        Assert.True(fade.Count > 20);
        Assert.Equal("1", fade.Last());
        Run("tap UINavi/FormSelectInterast/btn_Select", "wait 1");

        Run("tap UINavi/FormNaviBase/Menu", "wait 0.5", "tap UINavi/FormNaviBase/MenuPanel/SubButtons/btn_Notice", "wait 1");
        RectTransform item = (RectTransform)Find("UINavi/FormNotice/NoticeList/NoticeItem");
        Run("tap UINavi/FormNotice/NoticeList/NoticeItem");
        // The height is 150 plus the text's height plus 40: 1232 when unfolded, 32 after the
        // second tap folds it.
        Assert.Equal(150 + 1232 + 40, item.sizeDelta.y);
        Run("tap UINavi/FormNotice/NoticeList/NoticeItem");
        Assert.Equal(150 + 32 + 40, item.sizeDelta.y);
        Run("tap UINavi/FormNotice/TopPanel/Back");

        Run("tap UINavi/FormNaviBase/ViewToggle", "wait 0.5");
        Transform camera = Find("Player/ARCamera/Camera");
        camera.localRotation = Quaternion.Euler(10, 40, 0);
        StandIn.Frame();
        // Within one frame the AR camera undoes the tilt set by hand.
        Assert.Equal(Vector3.zero, camera.localEulerAngles);
    }

    [Fact]
    public void W1_PetBlinksEveryFiveSeconds()
    {
        SignInWithPet("s_Lobby");
        MeshRenderer head = UnityEngine.Object.FindObjectOfType<PetModel>().Head.GetComponent<MeshRenderer>();
        List<string> seen = Over(6, () => head.material.mainTexture.name);
        Assert.Equal(new[] { "cat1Face0", "cat1Face1", "cat1Face2", "cat1Face1", "cat1Face0", "cat1Face1" }, seen.Take(6));
    }
}
