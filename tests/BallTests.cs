// The brick ball game (s_GameBlik, G2): shots aimed with the host's `drag` from the player's screen position, the
// bricks' counts, pickups, the end of a turn, the clear item and the loss.
using System.Globalization;
using System.Linq;
using Host;
using TalroDor.BallX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BallTests : GameTest
{
    const string Base = "UIGameBlik/FormBlikBase/";

    /// <summary>Signs in (the game's random draws from a fixed seed) and runs the ball game until the player may shoot.</summary>
    void Start()
    {
        Random.InitState(7);
        SignInWithPet("s_GameBlik");
        StandIn.RunSeconds(1);
    }

    static string Text(string path) => Commands.Find(path).GetComponent<Text>().text;

    static bool Over => Commands.Find("UIGameBlik/FormBlikClear").activeSelf;

    /// <summary>The live bricks, lowest (oldest) row first.</summary>
    static Cell[] Bricks => Object.FindObjectsOfType<Cell>().OrderBy(c => c.transform.position.y).ThenBy(c => c.transform.position.x).ToArray();

    /// <summary>Bricks' heights in steps of 0.01, so the bricks of a row share one.</summary>
    static float Row(Cell m_Brick) => Mathf.Round(m_Brick.transform.position.y * 100);

    static float Lowest => Bricks.Length > 0 ? Bricks[0].transform.position.y : float.MaxValue;

    /// <summary>A drag pulling away from the direction of the world point; its release shoots the balls there.</summary>
    void Aim(Vector3 target)
    {
        Camera cam = Camera.main;
        Vector3 pull = (cam.WorldToScreenPoint(Object.FindObjectOfType<Player>().transform.position) - cam.WorldToScreenPoint(target)).normalized * 300;
        Run(string.Format(CultureInfo.InvariantCulture, "drag 540 1000 {0:0} {1:0}", 540 + pull.x, 1000 + pull.y));
    }

    /// <summary>A shot straight up the player's column (each ball hits its lowest brick, if any), then the turn to its end.</summary>
    void ShootUp()
    {
        Aim(Object.FindObjectOfType<Player>().transform.position + Vector3.up);
        WaitTurn();
    }

    /// <summary>Runs frames until the turn ends (the line count moves on, or the game is over) and the next row is down.</summary>
    void WaitTurn()
    {
        string line = Text(Base + "LineText");
        for (int i = 0; i < 30 * 30 && Text(Base + "LineText") == line && !Over; i++)
        {
            StandIn.Frame();
        }
        Assert.True(Text(Base + "LineText") != line || Over);
        StandIn.RunSeconds(0.7f);
    }

    [Fact]
    public void G2_StartShowsTheRowAndAShotCountsABrickDown()
    {
        Start();
        string shown = Run("show");
        Assert.Contains("NoticeText\n      Text [Text \"이번 달 게임 랭킹 1위에게 캣코인 1000개!\"]", shown);
        Assert.Contains("tx_Score [Text \"0\"]", shown);
        Assert.Equal(("1", "1", "1000"), (Text(Base + "LineText"), Text(Base + "BallCountText"), Text(Base + "CoinSpcae/Text")));
        Assert.True(Object.FindObjectOfType<PetModel>().Anim.GetCurrentAnimatorStateInfo(0).IsName("Bnomal"));
        Cell brick = Bricks[0];
        int count = brick._count;
        Assert.Contains("[TextMesh \"" + count + "\"]", Run("show Grid"));
        Aim(brick.transform.position);
        WaitTurn();
        Assert.Equal("2", Text(Base + "LineText"));
        Assert.True(count == 1 ? brick == null : brick._count == count - 1);

        Run("tap " + Base + "btn_Pause");
        Assert.Contains("PausePanel\n    btn_Resume [Button]\n    btn_Retry [Button]", Run("show"));
        Aim(Bricks[0].transform.position);
        StandIn.RunSeconds(1);
        Assert.Empty(Object.FindObjectsOfType<Ball>());
        Run("tap UIGameBlik/PausePanel/btn_Resume");
        Assert.False(Commands.Find("UIGameBlik/PausePanel").activeSelf);
    }

    [Fact]
    public void BrickCountsDownWithItsColourAndIsDestroyedAtZero()
    {
        Start();
        while (!Bricks.Any(b => b._count == 2))
        {
            ShootUp();
        }
        Cell brick = Bricks.First(b => b._count == 2);
        Color two = brick.GetComponent<Renderer>().material.color;
        brick.HitByBall();
        Assert.Equal(("1", 1), (brick.GetComponentInChildren<TextMesh>().text, brick._count));
        Assert.NotEqual(two, brick.GetComponent<Renderer>().material.color);
        brick.HitByBall();
        Assert.False(brick.gameObject.activeSelf);
        StandIn.Frame();
        Assert.True(brick == null);
    }

    [Fact]
    public void PickupsGiveTenCoinsAtOnceAndABallFromTheNextTurn()
    {
        Start();
        while (Object.FindObjectOfType<AddCoin>() == null || Object.FindObjectOfType<AddBall>() == null)
        {
            ShootUp();
        }
        string coins = Text(Base + "CoinSpcae/Text"), balls = Text(Base + "BallCountText");
        AddCoin coin = Object.FindObjectOfType<AddCoin>();
        coin.HitByBall();
        Assert.Equal((int.Parse(coins) + 10).ToString(), Text(Base + "CoinSpcae/Text"));
        StandIn.Frame();
        Assert.True(coin == null);
        Object.FindObjectOfType<AddBall>().HitByBall();
        Assert.Equal(balls, Text(Base + "BallCountText"));
        // The item ends the turn without a shot that could collect more.
        Run("tap " + Base + "btn_UseItem", "wait 0.7");
        Assert.Equal((int.Parse(balls) + 1).ToString(), Text(Base + "BallCountText"));
    }

    [Fact]
    public void TurnEndsOnlyWhenEveryBallIsBack()
    {
        Start();
        Player player = Object.FindObjectOfType<Player>();
        player.AddBall();
        player.AddBall();
        Aim(new Vector3(-3, 0));
        bool someBack = false;
        // Frame by frame until the line count moves on; the item is refused while a ball is out.
        for (int i = 0; i < 300 && Text(Base + "LineText") == "1"; i++)
        {
            int flying = Object.FindObjectsOfType<Ball>().Length;
            someBack |= flying > 0 && flying < 3 && player.transform.position.x != 0;
            Run("tap " + Base + "btn_UseItem");
        }
        Assert.True(someBack);
        Assert.Empty(Object.FindObjectsOfType<Ball>());
        Assert.Equal(("2", 0), (Text(Base + "LineText"), GameManager._Instance._UseItemGold));
    }

    [Fact]
    public void ItemCostsHundredFiftyAndClearsTheTwoOldestRows()
    {
        Start();
        while (Bricks.Select(Row).Distinct().Count() < 3)
        {
            ShootUp();
        }
        float[] rows = Bricks.Select(Row).Distinct().ToArray();
        string line = Text(Base + "LineText");
        int coins = int.Parse(Text(Base + "CoinSpcae/Text"));
        Cell[] kept = Bricks.Where(b => Row(b) > rows[1]).ToArray();
        // A second tap while the rows move down does nothing.
        Run("tap " + Base + "btn_UseItem", "tap " + Base + "btn_UseItem");
        Assert.Equal((coins - 150).ToString(), Text(Base + "CoinSpcae/Text"));
        StandIn.RunSeconds(0.7f);
        Assert.Equal(int.Parse(line) + 1, int.Parse(Text(Base + "LineText")));
        Assert.Equal(kept, Bricks.Intersect(kept));
        Assert.True(Bricks.All(b => kept.Contains(b) || Row(b) > kept.Max(Row)));
        for (coins -= 150; coins >= 150; coins -= 150)
        {
            Run("tap " + Base + "btn_UseItem", "wait 0.7");
        }
        line = Text(Base + "LineText");
        Assert.Equal(coins.ToString(), Text(Base + "CoinSpcae/Text"));
        // Short of 150 coins: nothing is spent or cleared.
        Run("tap " + Base + "btn_UseItem", "wait 0.7");
        Assert.Equal((coins.ToString(), line), (Text(Base + "CoinSpcae/Text"), Text(Base + "LineText")));
    }

    [Fact]
    public void BricksReachingTheFloorEndTheGameAndReportTheTurns()
    {
        Start();
        while (!Over)
        {
            ShootUp();
        }
        string turns = Text(Base + "LineText");
        // The lowest row is down on the player's line.
        Assert.True(Lowest < GameManager._Instance._bottomLimit.y + 0.5f);
        Assert.True(Object.FindObjectOfType<PetModel>().Anim.GetCurrentAnimatorStateInfo(0).IsName("BHigh"));
        // No more shots.
        Aim(new Vector3(0, 2));
        Assert.Empty(Object.FindObjectsOfType<Ball>());

        Assert.Contains("facebook: share", Run("tap UIGameBlik/FormBlikClear/btn_face"));
        Assert.Contains("android: KakaoSend", Run("tap UIGameBlik/FormBlikClear/btn_kakao"));
        Run("tap UIGameBlik/FormBlikClear/btn_Retry");
        WaitFor("s_GameBlik");
        StandIn.RunSeconds(0.5f);
        Assert.Equal(turns, Text("UIGameBlik/RankingPanel/tx_Score"));
        Assert.Equal("1", Text(Base + "LineText"));
    }
}
