// The block puzzle (s_Game, G1) and the AR round (s_ARGame, G3): pieces dragged with the host's `drag` on their
// screen positions, the placing rules, the clear and the time-out paths.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityBase.Pattern;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the block puzzle and the AR round by sending text commands to the host, then checks UI
/// text, scene objects and saved state. The grid is read from the Map object's Block children,
/// keyed by integer map index. A piece's shape comes from the rounded local positions of its child
/// blocks. Solve finds an exact tiling by backtracking, and Drop turns each planned cell into a
/// screen-space drag. Every test first signs in and waits for the round clock to show its start
/// value. Cells and Pieces query the live scene, so their results go stale once a new map is dealt.
/// </summary>
public class PuzzleTests : GameTest
{
    const string ArReward = "미션보상: 아이스 아메리카노 교환권";

    /// <summary>
    /// Unlike Shown, the found object is not null-checked, so use this only for paths that exist
    /// and carry a Text.
    /// </summary>
    static string Text(string path) => Host.Commands.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// A missing path and an inactive object both give false, through the null-conditional and the
    /// == true.
    /// </summary>
    static bool Shown(string path) => Host.Commands.Find(path)?.activeInHierarchy == true;

    /// <summary>Runs frames (at most the given seconds) until the condition holds.</summary>
    static void Until(System.Func<bool> done, float seconds = 5)
    {
        // The budget is seconds * 30 frames, so the default 5 allows 150 frames, and the loop
        // stops early once done holds. The assert re-tests done, so running out of frames fails
        // the test.
        for (int i = 0; i < seconds * 30 && !done(); i++)
        {
            StandIn.Frame();
        }
        Assert.True(done());
    }

    /// <summary>The map's cells by grid index.</summary>
    static Dictionary<(int, int), Block> Cells()
    {
        // Keys are GetMapIndex x and y cast to int. ToDictionary throws if two blocks share an
        // index.
        return GameObject.Find("Map").GetComponentsInChildren<Block>().ToDictionary(b => ((int)b.GetMapIndex().x, (int)b.GetMapIndex().y));
    }

    static List<(int, int)> Offsets(ParentObject piece)
    {
        // Rounding absorbs float drift, so offsets compare exactly. Cover adds them to grid
        // indices, which treats one local unit as one grid step.
        return piece._ChildBlocks.Select(b => (Mathf.RoundToInt(b.transform.localPosition.x), Mathf.RoundToInt(b.transform.localPosition.y))).ToList();
    }

    static List<(int, int)> Cover(ParentObject piece, (int x, int y) origin)
    {
        // For example, offsets (0,0),(1,0),(0,1) at origin (2,3) cover (2,3),(3,3),(2,4).
        return Offsets(piece).Select(o => (origin.x + o.Item1, origin.y + o.Item2)).ToList();
    }

    /// <summary>The pieces of the current map in their order.</summary>
    static List<ParentObject> Pieces()
    {
        // Sorting by sibling index keeps the order the same between calls. Solve and Pieces()[0]
        // depend on that order.
        return Object.FindObjectsOfType<ParentObject>().OrderBy(p => p.transform.GetSiblingIndex()).ToList();
    }

    /// <summary>Where each piece's first block goes so that the pieces fill every free cell.</summary>
    static bool Solve(List<ParentObject> pieces, int k, HashSet<(int, int)> free, Dictionary<ParentObject, (int, int)> plan)
    {
        // A complete plan counts only if no free cell is left, so the pieces must tile the grid
        // exactly.
        if (k == pieces.Count)
        {
            return free.Count == 0;
        }
        // The loop iterates over a snapshot, because free is changed inside it. Each free cell is
        // tried as piece k's origin.
        foreach ((int, int) cell in free.ToList())
        {
            List<(int, int)> cover = Cover(pieces[k], cell);
            if (cover.All(free.Contains))
            {
                cover.ForEach(c => free.Remove(c));
                plan[pieces[k]] = cell;
                // On success, free ends empty and plan holds every piece's origin. A failed branch
                // restores its cells, and a later try overwrites that plan entry.
                if (Solve(pieces, k + 1, free, plan))
                {
                    return true;
                }
                cover.ForEach(c => free.Add(c));
            }
        }
        return false;
    }

    string Drag(Vector3 from, Vector3 to)
    {
        Vector3 a = Camera.main.WorldToScreenPoint(from), b = Camera.main.WorldToScreenPoint(to);
        // The "0" format gives whole pixels, and the invariant culture keeps the decimal handling
        // independent of the machine locale.
        return Run(string.Format(CultureInfo.InvariantCulture, "drag {0:0} {1:0} {2:0} {3:0}", a.x, a.y, b.x, b.y));
    }

    /// <summary>Drags the piece by its first block onto that cell of the grid.</summary>
    void Drop(ParentObject piece, (int, int) cell)
    {
        // Cells is re-read on each drop, so it always reflects the map currently in the scene.
        Drag(piece.transform.position, Cells()[cell].transform.position);
    }

    /// <summary>Solves the whole grid, piece by piece.</summary>
    void SolveGrid()
    {
        var plan = new Dictionary<ParentObject, (int, int)>();
        // Fails the test if the dealt map has no exact tiling. Drops then follow the dictionary's
        // order.
        Assert.True(Solve(Pieces(), 0, new HashSet<(int, int)>(Cells().Keys), plan));
        foreach (var step in plan)
        {
            Drop(step.Key, step.Value);
        }
    }

    void StartGame()
    {
        SignInWithPet(nameof(SceneName.s_Game));
        // Twenty is the puzzle's starting clock. Waiting for it ensures the round is running
        // before any input.
        Until(() => Text("UIGame/GameStatePanel/Time") == "20");
    }

    /// <summary>As the map does for a marker tap: the marker is selected, its round starts on the server, s_ARGame loads.</summary>
    string StartArRound()
    {
        SignInWithPet(nameof(SceneName.s_LogIn));
        var net = SingletonObject<TNNetworkUtil>._Instance;
        JSONObject marker = null;
        // The marker arrives through a callback, so the next line waits for it. The first marker
        // found near the given coordinates is used.
        net.GetNaviMarkerData(37.5f, 127f, j => marker = j[0]);
        Until(() => marker != null);
        Singleton<GlobalData>._Instance.SelectMarkerNo = marker.GetField("no").str;
        Singleton<GlobalData>._Instance.SelectReward = ArReward;
        // The scene loads only from the start callback, and the marker number is returned so a
        // test can check its cooldown key later.
        net.ARGameStart(marker.GetField("no").str, marker.GetField("typ").str, marker.GetField("ano").str, marker.GetField("nm").str,
            () => Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_ARGame));
        WaitFor(nameof(SceneName.s_ARGame));
        Until(() => Text("UIAR/GameStatePanel/Time") == "30");
        return marker.GetField("no").str;
    }

    [Fact]
    public void G1_PuzzleSolvedGridScoresAndDealsTheNextMap()
    {
        StartGame();
        Assert.Equal("이번 달 게임 랭킹 1위에게 캣코인 1000개!", Text("UIGame/GameStatePanel/NoticeText/Text"));
        Assert.Equal("", Text("UIGame/RankingPanel/tx_Rank"));
        Assert.Equal("0", Text("UIGame/RankingPanel/tx_Score"));
        string gold = Text("UIGame/GameStatePanel/CoinSpcae/Text");
        GameObject map = GameObject.Find("Map");
        int pieces = Pieces().Count;

        SolveGrid();
        // Ten points per placed piece plus 100 for the clear, so 4 pieces give 140.
        Assert.Equal((pieces * 10 + 100).ToString(), Text("UIGame/GameStatePanel/Score"));
        Assert.Equal((int.Parse(gold) + 10).ToString(), Text("UIGame/GameStatePanel/CoinSpcae/Text"));
        StandIn.RunSeconds(1.2f);
        // After 1.2 s the old Map is destroyed, and Unity's overloaded equality makes it compare
        // equal to null.
        Assert.True(map == null);
        Assert.NotNull(GameObject.Find("Map"));
        Assert.Equal((pieces * 10 + 100).ToString(), Text("UIGame/GameStatePanel/Score"));

        Run("tap UIGame/btn_Hint");
        // The hint costs 100 coins from the balance that already includes the clear's +10.
        Assert.Equal((int.Parse(gold) + 10 - 100).ToString(), Text("UIGame/GameStatePanel/CoinSpcae/Text"));
        // At least one cell's material red channel goes above 1.
        Assert.Contains(Cells().Values, c => c.GetComponent<MeshRenderer>().material.color.r > 1);
    }

    [Fact]
    public void G1_PauseStopsTheClockAndResumeCountsOn()
    {
        StartGame();
        Until(() => Text("UIGame/GameStatePanel/Time") == "19");
        Run("tap UIGame/GameStatePanel/btn_Pause", "wait 3");
        // The clock stays at 19 through 3 s of pause. After resuming, 1.5 s moves it only to 18,
        // so paused time is not counted.
        Assert.Equal("19", Text("UIGame/GameStatePanel/Time"));
        Run("tap UIGame/PausePanel/btn_Resume", "wait 1.5");
        Assert.Equal("18", Text("UIGame/GameStatePanel/Time"));
    }

    [Fact]
    public void G3_ArRoundClearPaysTheMarkerRewardAndCoolsItDown()
    {
        string no = StartArRound();
        Assert.Equal(ArReward, Text("UIAR/GameStatePanel/NoticeText/Text"));
        Assert.True(Shown("ARCamera"));

        SolveGrid();
        StandIn.RunSeconds(1.2f);
        // Clearing an AR round shows the Box and plays its Clear animation before the clear panel
        // appears.
        Assert.True(Shown("Box"));
        Assert.True(Host.Commands.Find("Box").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Clear"));
        Until(() => Shown("UIAR/ARGameClearPanel"));
        Assert.Equal("미션성공", Text("UIAR/ARGameClearPanel/ClearBG/Ribbon/Text"));
        Assert.Equal("Coupon", Host.Commands.Find("UIAR/ARGameClearPanel/ResultPanel/ResultItem").GetComponent<Image>().sprite.name);

        Run("tap UIAR/ARGameClearPanel/ResultPanel/ResultEffect");
        // The title is ArReward without its leading label and colon.
        Assert.Equal("아이스 아메리카노 교환권", Text("UIAR/ResultItemPanel/TitleText"));
        Run("tap UIAR/ResultItemPanel/btn_OK");
        WaitFor(nameof(SceneName.s_Navi));
        // After returning to the map, a non-empty prefs value under "markerregan" plus the marker
        // number records the cooldown.
        Assert.NotEqual("", PlayerPrefs.GetString("markerregan" + no));
        Assert.Equal(GlobalData.ARGameEndState.CLEAR, Singleton<GlobalData>._Instance.ClearState);
    }

    [Fact]
    public void PlacingRules_FitsOffTheGridUnusedCellOtherPieceAndLift()
    {
        StartGame();
        Dictionary<(int, int), Block> cells = Cells();
        // n is the largest index plus one, which treats the grid as a square starting at 0. Unused
        // holds the square's positions that have no Block.
        int n = cells.Keys.Max(c => System.Math.Max(c.Item1, c.Item2)) + 1;
        var unused = Enumerable.Range(0, n * n).Select(i => (i % n, i / n)).Where(c => !cells.ContainsKey(c)).ToHashSet();
        var plan = new Dictionary<ParentObject, (int, int)>();
        Assert.True(Solve(Pieces(), 0, new HashSet<(int, int)>(cells.Keys), plan));
        ParentObject first = plan.Keys.First();
        string Score() => Text("UIGame/GameStatePanel/Score");
        bool Inside((int x, int y) c) => c.x >= 0 && c.y >= 0 && c.x < n && c.y < n;

        // A drop that does not fit leaves the score and puts the piece back in the waiting row below the grid.
        void Refused(System.Func<List<(int, int)>, bool> where)
        {
            // The first piece is excluded because it is placed first. The origin cell is always a
            // real map cell. First throws if no pair matches, so the map needs a hole for the
            // second case.
            var (piece, cell) = plan.Keys.Skip(1).SelectMany(p => cells.Keys.Select(c => (p, c))).First(pc => where(Cover(pc.p, pc.c)));
            Drop(piece, cell);
            // Ten is the first piece's score. A refused drop neither adds nor takes points.
            Assert.Equal("10", Score());
            Assert.True(piece.transform.localScale.x < 0.5f && piece.transform.position.y < -1);
        }

        Drop(first, plan[first]);
        Assert.Equal("10", Score());
        // The first piece must snap to its cell's x position within three decimal places.
        Assert.Equal(cells[plan[first]].transform.position.x, first.transform.position.x, 3);
        HashSet<(int, int)> taken = Cover(first, plan[first]).ToHashSet();

        Refused(cover => !cover.All(Inside));
        Refused(cover => cover.All(Inside) && cover.Any(unused.Contains));
        // The cover stays on real cells but overlaps the first piece.
        Refused(cover => cover.All(c => Inside(c) && !unused.Contains(c)) && cover.Any(taken.Contains));

        // Tapping a placed piece lifts it back into the row for 5 points.
        Vector3 at = cells[plan[first]].transform.position;
        // A drag that starts and ends at the same point acts as a tap. Lifting the piece takes 10
        // points down to 5, and placing it again brings the score to 15.
        Drag(at, at);
        Assert.Equal("5", Score());
        Assert.True(first.transform.localScale.x < 0.5f && first.transform.position.y < -1);
        Drop(first, plan[first]);
        Assert.Equal("15", Score());
    }

    [Fact]
    public void G1_G4_TimeOutReportsTheScoreSharesAndRetryOrExit()
    {
        StartGame();
        Assert.False(Shown("UIGame/GameStatePanel/TimeLimit"));
        Run("tap UIGame/GameStatePanel/btn_Pause");
        Assert.True(Shown("UIGame/PausePanel/btn_Retry"));
        Run("tap UIGame/PausePanel/btn_Resume");
        Assert.False(Shown("UIGame/PausePanel"));

        ParentObject piece = Pieces()[0];
        var plan = new Dictionary<ParentObject, (int, int)>();
        Assert.True(Solve(Pieces(), 0, new HashSet<(int, int)>(Cells().Keys), plan));
        Drop(piece, plan[piece]);
        // The time-limit warning is hidden at the start and appears by the time the clock reads
        // 15.
        Until(() => Text("UIGame/GameStatePanel/Time") == "15");
        Assert.True(Shown("UIGame/GameStatePanel/TimeLimit"));

        // The wait allows 20 s, which covers the clock running down from 15 to 0. The single
        // placed piece leaves the final score at 10.
        Until(() => Shown("UIGame/ARGameClearPanel"), 20);
        Assert.Equal("0", Text("UIGame/GameStatePanel/Time"));
        Assert.Equal("타임오버", Text("UIGame/ARGameClearPanel/ClearBG/Ribbon/Text"));
        Assert.Equal("10", Text("UIGame/ARGameClearPanel/ScorePanel/Text"));
        Assert.False(Shown("UIGame/ARGameClearPanel/FailBG"));
        // G4: the end panel shares.
        Assert.Contains("facebook: share", Run("tap UIGame/ARGameClearPanel/btn_face"));
        Assert.Contains("android: KakaoSend", Run("tap UIGame/ARGameClearPanel/btn_kakao"));
        var net = SingletonObject<TNNetworkUtil>._Instance;
        JSONObject rows = null;
        net.GetRanking(1, j => rows = j);
        Until(() => rows != null);
        // The ranking row flagged as the player's own must total exactly this round's 10 points.
        Assert.Equal(10, (int)rows.list.Find(r => r.GetField("me").b).GetField("tot").n);

        // Clearing the output first means only the retry itself can produce the scene line.
        Out.GetStringBuilder().Clear();
        Run("tap UIGame/ARGameClearPanel/btn_Retry", "wait 1");
        Assert.Contains("scene: s_Game", Out.ToString());
        Until(() => Text("UIGame/GameStatePanel/Time") == "20");
        // Exit from the pause panel leads back to s_Navi.
        Run("tap UIGame/GameStatePanel/btn_Pause", "tap UIGame/PausePanel/btn_Exit");
        WaitFor(nameof(SceneName.s_Navi));
    }

    [Fact]
    public void G3_ArTimeOutFailsWithRetryAndPauseHasNoRetry()
    {
        StartArRound();
        Run("tap UIAR/GameStatePanel/btn_Pause");
        Assert.True(Shown("UIAR/PausePanel/btn_Resume"));
        // The AR pause panel offers Resume but no Retry, unlike the puzzle's pause panel.
        Assert.False(Shown("UIAR/PausePanel/btn_Retry"));
        Run("tap UIAR/PausePanel/btn_Resume");

        // The wait allows 32 s, enough for the 30 s AR clock to run out.
        Until(() => Shown("UIAR/ARGameClearPanel"), 32);
        Assert.True(Shown("UIAR/ARGameClearPanel/FailBG"));
        Assert.False(Shown("UIAR/ARGameClearPanel/ClearBG"));
        Assert.Equal(GlobalData.ARGameEndState.FAIL, Singleton<GlobalData>._Instance.ClearState);

        // Low power mode keeps the AR camera off in the next round.
        Singleton<GlobalData>._Instance._LowPowerMode = true;
        Run("tap UIAR/ARGameClearPanel/btn_Retry");
        WaitFor(nameof(SceneName.s_ARGame));
        Until(() => Text("UIAR/GameStatePanel/Time") == "30");
        Assert.False(Shown("ARCamera"));
    }
}
