/*
 * Drives the map scene through the test host's text commands (gps, tap, wait, show, pinch, drag,
 * heading, key) and checks both the printed UI dump and live Unity objects. Most tests begin with
 * OnMap, which signs in on s_Navi and feeds a GPS fix so the map builds its markers from the
 * server's rows. WinAt and BackToMap replay what the AR scene does after a won round, so later
 * tests can see coupons, cooldowns, missions and reward notices without playing the AR game.
 * Server calls answer through callbacks, so Until keeps framing the host until a flag is set.
 */
using System.Linq;
using Host;
using Mapbox.Unity.Map;
using UnityBase.Pattern;
using UnityEngine;
using Xunit;

/// <summary>The map scene (s_Navi): jobs N1-N13. Markers are the server's rows in order: 0 ALIN with a branded ano and
/// an event, 1 ALIN, 2 STAR (points), 3 STAR, 4 STAR of no category, 5 FEST (coupon, empty event), 6 FEST, 7 MCHT.</summary>
public class NaviTests : GameTest
{
    /// <summary>
    /// Subs ends with a slash so that a button name can be appended directly; tests also pass Subs
    /// alone to Find to tell whether the sub menu exists at all.
    /// </summary>
    const string Menu = "UINavi/FormNaviBase/Menu", Subs = "UINavi/FormNaviBase/MenuPanel/SubButtons/";

    /// <summary>
    /// The index follows the server's row order given in the class summary, so Marker(7) names "New
    /// Game Object[7]", the MCHT row.
    /// </summary>
    static string Marker(int i) => "New Game Object[" + i + "]";

    /// <summary>
    /// Returns null for a missing path, which the Assert.Null checks below rely on.
    /// </summary>
    static GameObject Find(string path) => Commands.Find(path);

    /// <summary>Signed in on the map with a fix at the usual spot and the loading over.</summary>
    void OnMap()
    {
        // The fix is sent only after sign-in has reached s_Navi, because the map stays disabled
        // until a fix arrives (see N1).
        SignInWithPet("s_Navi");
        // Three seconds is longer than the loading screen lasts: N1 still sees it one second after
        // the fix and no longer sees it after 2.5 seconds.
        Run("gps 37.5718 126.9725", "wait 3");
    }

    /// <summary>
    /// Frames the host at most 300 times and stops as soon as done returns true; the assert
    /// afterwards makes a callback that never fires fail the test instead of hanging it.
    /// </summary>
    void Until(System.Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            StandIn.Frame();
        }
        Assert.True(done());
    }

    /// <summary>Ends a won AR round at that marker, as s_ARGame does.</summary>
    void WinAt(int marker)
    {
        // ARGameEnd takes no marker, so the marker number is placed in GlobalData first, where the
        // AR scene would have left it; that decides which marker the win is credited to.
        Singleton<GlobalData>._Instance.SelectMarkerNo = Find(Marker(marker)).GetComponent<MapBoxMarker>().GetMarkerNo;
        bool done = false;
        TNNetworkUtil._Instance.ARGameEnd(true, j => done = true);
        Until(() => done);
    }

    void BackToMap()
    {
        // A fresh load of s_Navi needs its own fix before it rebuilds markers and closes loading,
        // hence the gps and wait again.
        Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Navi);
        WaitFor("s_Navi");
        Run("gps 37.5718 126.9725", "wait 3");
    }

    [Fact]
    public void N1_FixCentresTheMapBuildsTheMarkersAndClosesLoading()
    {
        SignInWithPet("s_Navi");
        // Before any fix the map component is still disabled.
        Assert.False(Find("Map").GetComponent<AbstractMap>().enabled);
        Run("gps 37.5718 126.9725", "wait 1");
        // The fix re-centres the map on exactly the sent coordinates, formatted as "lat,lng".
        Assert.Equal("37.5718,126.9725", Find("Map").GetComponent<AbstractMap>().LatitudeLongitudeString);
        // After one second the loading screen is still up; after another 1.5 seconds it has
        // closed.
        Assert.Contains("Loading", Run("show"));
        Run("wait 1.5");
        Assert.DoesNotContain("Loading", Run("show"));
        // Row 0 carries a branded ano, so its marker gets a building model instead of the plain
        // marker.
        Assert.Contains("Building_Emart(Clone)", Run("show " + Marker(0)));
        // Only STAR rows that have a category get a 3D label: row 2 has one and row 4, which has
        // no category, does not.
        Assert.NotNull(Find(Marker(2) + "/Label3D(Clone)"));
        Assert.Null(Find(Marker(4) + "/Label3D(Clone)"));
        Vector3 player = Find("Player").transform.position, shop = Find(Marker(0)).transform.position;
        // Unity's z axis points north and x points east, so the shop lies north-east of the player
        // at this fix.
        Assert.True(shop.z > player.z && shop.x > player.x);
        string[] first = Markers();
        // Moving the fix 0.01° north makes the server answer with as many rows, none of them
        // sharing a number with the first set, so the old markers must have been replaced.
        Run("gps 37.5818 126.9725", "wait 1");
        Assert.Equal(first.Length, Markers().Length);
        Assert.Empty(first.Intersect(Markers()));
    }

    /// <summary>The numbers of the active map markers.</summary>
    static string[] Markers() => Object.FindObjectsOfType<MapBoxMarker>().Where(m => !(m is PlayerMarker) && m.gameObject.activeSelf).Select(m => m.GetMarkerNo).ToArray();

    [Fact]
    public void N1_GpsOffAsksThenQuits()
    {
        SignInWithPet("s_Navi");
        // Turning GPS off first shows a box saying the signal is being searched for; its yes
        // button leads to a box asking for a restart once GPS is running, and that box's yes quits
        // the app.
        Assert.Contains("GPS 신호를 찾고 있습니다", Run("gps off", "wait 0.5", "show"));
        Assert.Contains("GPS 구동후 다시 실행해주세요", Run("tap UINavi/MessageBox(Clone)/btn_Yes", "show"));
        Assert.Contains("quit", Run("tap UINavi/MessageBox(Clone)/btn_Yes"));
    }

    [Fact]
    public void N2_MarkerTapShowsItsInfoAndAGuestStartsThroughTheGuestForm()
    {
        OnMap();
        // The comment panel shows the shop name, its reward and the distance from the fix, here 72
        // m.
        string shown = Run("tap " + Marker(0), "wait 1", "show UINavi/NaviCommentPanel");
        Assert.Contains("TitleText [Text \"샘플마트 중앙점\"]", shown);
        Assert.Contains("미션보상: 아이스 아메리카노 교환권", shown);
        Assert.Contains("DistanceText [Text \"72m\"]", shown);
        int answers = 0;
        // The panel raises this event for both answers, so one no followed by one yes counts 2.
        Find("UINavi/NaviCommentPanel").GetComponent<FormNaviCommentPanel>().On_Click_Btn_Comment += (state, data) => answers++;
        Run("tap UINavi/NaviCommentPanel/Space/noButton");
        Assert.False(Find("UINavi/NaviCommentPanel").activeSelf);
        Run("tap " + Marker(0), "wait 1", "tap UINavi/NaviCommentPanel/Space/yesButton");
        Assert.Equal(2, answers);
        // A guest's yes leads to the guest form first, and only its Next button loads the AR
        // scene.
        Assert.True(Find("UINavi/FormNaviGuest").activeSelf);
        Run("tap UINavi/FormNaviGuest/btn_Next");
        WaitFor("s_ARGame");
    }

    [Fact]
    public void N2_MchtStartsAtOnceAndAWonMarkerCoolsDown()
    {
        OnMap();
        // An MCHT marker skips the comment panel and starts the AR game straight away.
        Run("tap " + Marker(7));
        WaitFor("s_ARGame");
        bool done = false;
        // Unlike WinAt, no marker is set here: the tap has already selected marker 7.
        TNNetworkUtil._Instance.ARGameEnd(true, j => done = true);
        Until(() => done);
        BackToMap();
        string shown = Run("tap " + Marker(7), "wait 1", "show UINavi/NaviCommentPanel");
        // Back on the map, the won marker shows the Space_No layout with a countdown in minutes
        // until it can be searched again.
        Assert.Contains("Space_No", shown);
        Assert.Contains("29분 후 재탐색 가능", shown);
        // The no button of that layout only closes the panel; the scene stays s_Navi.
        Run("tap UINavi/NaviCommentPanel/Space_No/noButton");
        Assert.False(Find("UINavi/NaviCommentPanel").activeSelf);
        Assert.Equal("s_Navi", StandIn.CurrentScene);
    }

    [Fact]
    public void N3_MenuOpensItsPanelsIgnoresClicksWhileMovingAndLocksTheMap()
    {
        OnMap();
        Run("tap " + Menu);
        Assert.True(Find(Subs).activeInHierarchy);
        // While the menu is open, a marker tap does not open the comment panel.
        Run("tap " + Marker(0), "wait 1");
        Assert.False(Find("UINavi/NaviCommentPanel").activeSelf);
        Vector3 camera = Camera.main.transform.localPosition;
        // The open menu also locks the map, so a pinch leaves the camera where it was.
        Run("pinch 540 960 200 600");
        Assert.Equal(camera, Camera.main.transform.localPosition);
        // Of two sub buttons tapped in a row, only the first takes effect: Settings opens, the
        // game form does not, and the sub menu is gone.
        Run("tap " + Subs + "btn_Setting", "tap " + Subs + "btn_Game", "wait 1");
        Assert.True(Find("UINavi/SettingsPanel").activeSelf);
        Assert.False(Find("UINavi/FormGameSelect").activeSelf);
        Assert.Null(Find(Subs));
        // With the menu closed, the same pinch moves the camera again.
        Run("pinch 540 960 200 600");
        Assert.NotEqual(camera, Camera.main.transform.localPosition);
        // Tapping the menu panel's background closes the sub menu without opening anything.
        Run("tap " + Menu, "wait 0.5", "tap UINavi/FormNaviBase/MenuPanel", "wait 0.5");
        Assert.Null(Find(Subs));
        Run("tap " + Menu, "wait 0.5", "tap " + Subs + "btn_petRoom");
        WaitFor("s_Lobby");
    }

    /// <summary>
    /// Waits 0.5 s for the menu to slide open, then 1 s for the chosen panel to appear.
    /// </summary>
    void OpenFromMenu(string button)
    {
        Run("tap " + Menu, "wait 0.5", "tap " + Subs + button, "wait 1");
    }

    [Fact]
    public void N4_GameSelectShowsTheRankingAndStartsTheGame()
    {
        OnMap();
        bool done = false;
        // Reports a score of 500 for game "1" first, so the ranking has a row for this user to
        // show.
        TNNetworkUtil._Instance.StandardGameEnd("1", 500, 0, 0, () => done = true);
        Until(() => done);
        OpenFromMenu("btn_Game");
        string shown = Run("tap UINavi/FormGameSelect/btn_Puzzle_Rank", "wait 0.5", "show UINavi/FormRanking");
        Assert.Contains("Icon [Image Icon_Puzzle]", shown);
        // In the dump the Score line sits on the next line, indented under the user's row, which
        // is why the newline and four spaces appear in the expected text.
        Assert.Contains("UserID [Text \"" + Singleton<GlobalData>._Instance.userdata.UserName + "\"]\n    Score [Text \"500\"]", shown);
        Run("tap UINavi/FormRanking/btn_Close", "tap UINavi/FormGameSelect/btn_PuzzleGame");
        WaitFor("s_Game");
    }

    [Fact]
    public void N5_GiftLogListsTheDiaryAndOpensThePartnerApp()
    {
        OnMap();
        // The win at marker 0 earns the coupon that the gift log then lists as an entry.
        WinAt(0);
        OpenFromMenu("btn_Coupon");
        string shown = Run("show UINavi/CouponPanel");
        Assert.Contains("Icon [Image Coupon]", shown);
        Assert.Contains("샘플마트 중앙점에서 아이스 아메리카노 교환권을 획득 하였습니다", shown);
        // The partner-app button goes through the Android RunApp call, which the host prints.
        Assert.Contains("android: RunApp", Run("tap UINavi/CouponPanel/btn_liivmate"));
        Run("tap UINavi/CouponPanel/TopPanel/Back");
        Assert.False(Find("UINavi/CouponPanel").activeSelf);
    }

    [Fact]
    public void N6_SettingsKeepTheTogglesSendPushAndSlideShut()
    {
        OnMap();
        OpenFromMenu("btn_Setting");
        string shown = Run("show UINavi/SettingsPanel");
        Assert.Contains("UserName : " + Singleton<GlobalData>._Instance.userdata.UserName, shown);
        Assert.Contains("버전정보 : 1.0.9", shown);
        const string Panel = "UINavi/SettingsPanel/MovingPanel/";
        // Each toggle writes 1 to its PlayerPrefs key; turning BGM off stops the sound manager's
        // AudioSource.
        Run("tap " + Panel + "Tg_BGM", "tap " + Panel + "Tg_LowPower");
        Assert.Equal(1, PlayerPrefs.GetInt("BGState"));
        Assert.Equal(1, PlayerPrefs.GetInt("LowPowerMode"));
        Assert.False(SoundManager._Instance.GetComponent<AudioSource>().isPlaying);
        // Tapping BGM again starts the music again.
        Run("tap " + Panel + "Tg_BGM");
        Assert.True(SoundManager._Instance.GetComponent<AudioSource>().isPlaying);
        // The push toggle sends the choice to the server, and after the answer the user data has
        // prefAcceptTerms set.
        Run("tap " + Panel + "Tg_Push", "wait 1");
        Assert.True(Singleton<GlobalData>._Instance.userdata.prefAcceptTerms);
        // Tapping the panel background slides it shut; the half-second wait covers the slide.
        Run("tap UINavi/SettingsPanel", "wait 0.5");
        Assert.False(Find("UINavi/SettingsPanel").activeSelf);
    }

    [Fact]
    public void N7_InterestsKeepOneToThreeOnAndAreSaved()
    {
        OnMap();
        const string Group = "UINavi/FormSelectInterast/subFormInterest/";
        Run("tap UINavi/FormNaviBase/btn_Select", "wait 0.5");
        // Restaurant starts switched on.
        Assert.True(Find(Group + "Restaurant").GetComponent<UnityEngine.UI.Toggle>().isOn);
        // Travel and Beauty bring the count to three, so Shopping, a fourth, is refused.
        Run("tap " + Group + "Travel", "tap " + Group + "Beauty", "tap " + Group + "Shopping");
        Assert.False(Find(Group + "Shopping").GetComponent<UnityEngine.UI.Toggle>().isOn);
        // Turning off Restaurant and Beauty leaves only Travel on, and tapping Travel does not
        // turn off the last remaining choice.
        Run("tap " + Group + "Restaurant", "tap " + Group + "Beauty", "tap " + Group + "Travel");
        Assert.True(Find(Group + "Travel").GetComponent<UnityEngine.UI.Toggle>().isOn);
        Run("tap UINavi/FormSelectInterast/btn_Select", "wait 1");
        Assert.False(Find("UINavi/FormSelectInterast").activeSelf);
        // Saving stores just the one interest, ["Travel"].
        Assert.Equal(new[] { "Travel" }, Singleton<GlobalData>._Instance.userdata.Interast);
    }

    [Fact]
    public void N8_NoticeShowsThePageAndBackOrEscapeHidesIt()
    {
        OnMap();
        Run("tap " + Menu, "wait 0.5", "tap " + Subs + "btn_Notice");
        // The notice sub button opens a web view that the host prints.
        Assert.Contains("webview: https://notice.example:15200/notice/notice.html", Run("wait 1"));
        Assert.DoesNotContain("webview:", Run("tap UINavi/FormNotice/TopPanel/Back", "show"));
        OpenFromMenu("btn_Notice");
        // The Escape key closes the notice form just as its Back button does.
        Assert.DoesNotContain("webview:", Run("key Escape", "show"));
        Assert.False(Find("UINavi/FormNotice").activeSelf);
    }

    [Fact]
    public void N9_StampsShowMissionsAndADoneQuestIsCleared()
    {
        OnMap();
        // Wins at an ALIN, a STAR and a FEST marker feed the stamp missions and the quests.
        WinAt(0);
        WinAt(2);
        WinAt(5);
        OpenFromMenu("btn_Stamp");
        string shown = Run("show UINavi/FormStamp");
        UserMissionData missions = Singleton<GlobalData>._Instance.userMissionData;
        foreach (UserMissionData.UserMission m in missions.missionList)
        {
            // Each mission's title is a format string with its LimitValue filled in, and each row
            // is named MissionItem with the 1-based index.
            string title = string.Format(GlobalData._Instance.LD_MissionTextData.GetMissionTextData(m.missionID).Title, m.LimitValue);
            Assert.Contains("MissionItem" + (m.index + 1) + "\n      Text [Text \"" + title + "\"]\n      Percent [Text \"0%\"]", shown);
        }
        Assert.Contains("ResultText [Text \"" + missions.Reward + "캣코인\"]", shown);
        const string Quest = "UINavi/FormStamp/QuestRoot/Content/QuestItem(Clone)";
        // The first quest can be cleared after these wins; the second cannot yet.
        Assert.True(Find(Quest + "/btn_Clear").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.False(Find(Quest + "[1]/btn_Clear").GetComponent<UnityEngine.UI.Button>().interactable);
        // Clearing shows a quest-complete box that names the coupon earned.
        shown = Run("tap " + Quest + "/btn_Clear", "wait 0.5", "show");
        Assert.Contains("퀘스트완료", shown);
        Assert.Contains("케이크 교환권 쿠폰을 획득하셨습니다", shown);
        // After OK the cleared quest is gone, the next quest is listed, and the result image
        // changes to Point.
        shown = Run("tap UINavi/MessageBox(Clone)/btn_Yes", "show");
        Assert.DoesNotContain("퀘스트완료", shown);
        Assert.DoesNotContain("동네 한 바퀴 퀘스트", shown);
        Assert.Contains("축제 탐방 퀘스트", shown);
        Assert.Contains("ResultImage [Image Point]", shown);
    }

    [Fact]
    public void N10_EventButtonOpensTheEventAndItsPage()
    {
        OnMap();
        // Marker 0 has an event, so its comment panel shows btnEvent, which opens the event form.
        Run("tap " + Marker(0), "wait 1", "tap UINavi/NaviCommentPanel/btnEvent");
        string shown = Run("show UINavi/FormEvent");
        Assert.Contains("TitleText [Text \"오픈 기념 이벤트\"]", shown);
        Assert.Contains("미션에 성공하면 음료 교환권을 드립니다.", shown);
        // The View button opens the event's web page and the AR info form around it.
        Assert.Contains("webview: https://event.partner-app.example/open", Run("tap UINavi/FormEvent/btn_View"));
        Assert.Contains("이벤트 자세히보기", Run("show UINavi/FormARInfo"));
    }

    [Fact]
    public void N10_NoEventButtonWithoutAFirstRewardMessage()
    {
        OnMap();
        // Marker 5 has an empty event and marker 1 has none, so neither shows the event button.
        Run("tap " + Marker(5), "wait 1");
        Assert.False(Find("UINavi/NaviCommentPanel/btnEvent").activeSelf);
        Run("tap UINavi/NaviCommentPanel/Space/noButton", "tap " + Marker(1), "wait 1");
        Assert.False(Find("UINavi/NaviCommentPanel/btnEvent").activeSelf);
        // Selecting marker 1 also stores its reward line in SelectReward.
        Assert.Equal("미션보상 : 캣코인", Singleton<GlobalData>._Instance.SelectReward);
    }

    [Fact]
    public void N11_CompassFollowsTheHeadingAndTheArViewShowsShopLabels()
    {
        OnMap();
        Transform rig = Find("Player/CameraRoot").transform, pet = Find("Player/Pet").transform;
        // With heading 90 and the compass on, the camera rig turns toward the heading; the range
        // 45–91 allows for a turn still in progress after one second.
        Run("heading 90", "tap UINavi/FormNaviBase/Compas", "wait 1");
        Assert.InRange(rig.localEulerAngles.y, 45, 91);
        // The pet turns with the rig; the two angles are compared to one decimal place.
        Assert.Equal(pet.localEulerAngles.y, rig.localEulerAngles.y, 1);
        // A second compass tap releases the rig, so a horizontal drag rotates it by hand.
        Run("tap UINavi/FormNaviBase/Compas", "wait 1");
        float yaw = rig.localEulerAngles.y;
        Run("drag 900 1500 700 1500");
        Assert.NotEqual(yaw, rig.localEulerAngles.y);
        // The view toggle switches to the AR camera: the pet hides, the shop labels show and the
        // marker models hide.
        Run("tap UINavi/FormNaviBase/ViewToggle", "wait 0.5");
        Assert.False(pet.gameObject.activeSelf);
        Assert.True(Find("Player/ARCamera").activeSelf);
        Assert.True(Find(Marker(2) + "/Label3D(Clone)").activeSelf);
        Assert.False(Find(Marker(2) + "/Marker").activeSelf);
        // In the AR view, marker taps no longer open the comment panel.
        Assert.DoesNotContain("NaviCommentPanel", Run("tap " + Marker(0), "show"));
        // A shop label tap opens that shop's web page.
        Assert.Contains("webview: https://m.shop.example/", Run("tap " + Marker(2) + "/Label3D(Clone)"));
        // Toggling back restores the pet and hides the labels again.
        Run("tap UINavi/FormARInfo/TopPanel/Back", "tap UINavi/FormNaviBase/ViewToggle", "wait 0.5");
        Assert.True(pet.gameObject.activeSelf);
        Assert.False(Find(Marker(2) + "/Label3D(Clone)").activeSelf);
    }

    [Fact]
    public void N12_RewardNoticesShowInTurnAndThePetCheers()
    {
        OnMap();
        WinAt(0);
        WinAt(2);
        // Setting ClearState to CLEAR stands where the AR scene would leave it after a win, which
        // is what makes the reloaded map show its reward notices.
        Singleton<GlobalData>._Instance.ClearState = GlobalData.ARGameEndState.CLEAR;
        BackToMap();
        string shown = Run("show");
        // The coupon notice from the first win comes first, and the pet plays its clear animation.
        Assert.Contains("샘플마트 중앙점 미션 보상", shown);
        Assert.Contains("아이스 아메리카노 교환권 쿠폰이 지급되었습니다", shown);
        Assert.True(Find("Player/Pet/cat1").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("action_clear"));
        // OK on it brings the points notice from the second win.
        Assert.Contains("100포인트리가 지급되었습니다", Run("tap UINavi/MessageBox(Clone)/btn_Yes", "show"));
        // After the last OK no box remains, and ClearState is back to NONE, so the notices are not
        // shown again on the next load.
        Assert.DoesNotContain("MessageBox", Run("tap UINavi/MessageBox(Clone)/btn_Yes", "wait 1", "show"));
        Assert.Equal(GlobalData.ARGameEndState.NONE, Singleton<GlobalData>._Instance.ClearState);
    }

    [Fact]
    public void N13_AttributionOpensItsPageAndStoresTheTelemetryChoice()
    {
        OnMap();
        Assert.Contains("open url: https://map-provider.example/about/maps/", Run("tap UINavi/Attribution/btn_About"));
        Run("tap UINavi/Attribution/btn_TelemetryOff");
        // The default of -1 shows that the key was actually written with 0, not merely missing.
        Assert.Equal(0, PlayerPrefs.GetInt("IS_MAPBOX_TELEMETRY_ENABLED", -1));
        Run("tap UINavi/Attribution/btn_TelemetryOn");
        Assert.Equal(1, PlayerPrefs.GetInt("IS_MAPBOX_TELEMETRY_ENABLED"));
    }
}
