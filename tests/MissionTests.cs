/*
 * Tests the monthly mission kept in PlayerPrefs. It checks how progress adds up, when the clear
 * modal opens, the reward for finishing every goal, and a new roll when the month changes. Keep
 * writes the stored state before Boot reads it. GetMIsionvalue reports the three progress values
 * joined by slashes.
 */
using System;
using UnityBase.Pattern;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    static GlobalData Data => Singleton<GlobalData>._Instance;

    /// <summary>The month's mission as the phone keeps it: schedule 1 (puzzle 500, AR 3, snacks 5; reward 300).</summary>
    internal static void Keep(int puzzle, int ar, int snacks, DateTime day)
    {
        // Unpadded year/month/day, the form whose year/month prefix the month-change test checks.
        PlayerPrefs.SetString("DayString", string.Format("{0}/{1}/{2}", day.Year, day.Month, day.Day));
        PlayerPrefs.SetString("UserMissionDataID", "1");
        PlayerPrefs.SetInt("UserMissionValue1", puzzle);
        PlayerPrefs.SetInt("UserMissionValue2", ar);
        PlayerPrefs.SetInt("UserMissionValue3", snacks);
    }

    [Fact]
    public void M1_PuzzleAndBallKeepTheBestOthersAddUp()
    {
        Keep(0, 0, 0, DateTime.Now);
        // Schedule 3: puzzle 1000, ball 50, snacks 3.
        PlayerPrefs.SetString("UserMissionDataID", "3");
        Boot();
        UserMissionData mission = Data.userMissionData;
        // Key 1 keeps the best (300 over 200), key 2 too (40 over 30), while key 4 adds (1 + 1 =
        // 2), giving 300/40/2.
        mission.SetData("1", 300);
        mission.SetData("1", 200);
        mission.SetData("2", 40);
        mission.SetData("2", 30);
        mission.SetData("4", 1);
        mission.SetData("4", 1);
        Assert.Equal("300/40/2", mission.GetMIsionvalue());
        Assert.Equal(300, PlayerPrefs.GetInt("UserMissionValue1"));
        Assert.Equal(40, PlayerPrefs.GetInt("UserMissionValue2"));
        // No goal is reached, so no clear modal was ever created.
        Assert.True(ModalMissionClear._MessageBox == null);
    }

    [Fact]
    public void M1_ReachingAGoalOpensTheClearModalOnce()
    {
        Keep(0, 2, 0, DateTime.Now);
        Boot();
        // Key 3 adds to the stored AR count, and 2 + 1 reaches the goal of 3, so the modal shows
        // 100% for it.
        Data.userMissionData.SetData("3", 1);
        string shown = Run("show UILogin/ModalMissionClear(Clone)");
        Assert.Contains("MissionItem2\n      Image\n      Text [Text \"AR 미션 3회 성공하기\"]\n      Percent [Text \"100%\"]", shown);
        Assert.Contains("MissionItem3\n      Text [Text \"간식 5번 주기\"]\n      Percent [Text \"0%\"]", shown);
        Assert.Contains("RewardText [Text \"300\"]", shown);
        Assert.Contains("btn_OK [Button]\n    Text [Text \"계속 진행\"]", shown);
        Run("tap UILogin/ModalMissionClear(Clone)/btn_OK");
        Assert.False(ModalMissionClear._MessageBox.gameObject.activeSelf);
        // A further success still counts (3 + 1 = 4 stored), but the closed modal does not open
        // again.
        Data.userMissionData.SetData("3", 1);
        Assert.False(ModalMissionClear._MessageBox.gameObject.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("UserMissionValue2"));
    }

    [Fact]
    public void M1_AllDoneReportsTheMissionReloadsAndRollsANewOne()
    {
        // Puzzle 500 and AR 3 already meet their goals, so one more snack (4 + 1 = 5) completes
        // all three.
        Keep(500, 3, 4, DateTime.Now);
        SignInWithPet("s_Lobby");
        int gold = Data.userdata.Gold;
        Data.userMissionData.SetData("4", 1);
        string shown = Run("show UIPetRoom/ModalMissionClear(Clone)");
        Assert.Contains("TipText [Text \"모든 미션을 완료 하였습니다!!\"]", shown);
        Assert.Contains("btn_OK [Button]\n    Text [Text \"보상 받기\"]", shown);
        Run("tap UIPetRoom/ModalMissionClear(Clone)/btn_OK", "wait 1");
        Assert.Equal(gold + 300, Data.userdata.Gold);
        Assert.False(ModalMissionClear._MessageBox.gameObject.activeSelf);
        Assert.NotEqual("1", Data.userMissionData.ID);
        Assert.Equal("0/0/0", Data.userMissionData.GetMIsionvalue());
        Assert.Equal(Data.userMissionData.ID, PlayerPrefs.GetString("UserMissionDataID"));
    }

    [Fact]
    public void M1_LoadMissionRollsANewMissionWhenTheMonthChanges()
    {
        Keep(100, 1, 1, DateTime.Now);
        Boot();
        Assert.Equal("1", Data.userMissionData.ID);
        Assert.Equal("100/1/1", Data.userMissionData.GetMIsionvalue());

        // A month-old DayString makes LoadMission treat the kept mission as stale and roll a new
        // one with zero progress.
        Keep(100, 1, 1, DateTime.Now.AddMonths(-1));
        Data.LD_MissionData.LoadMission();
        Assert.NotEqual("1", Data.userMissionData.ID);
        Assert.Equal("0/0/0", Data.userMissionData.GetMIsionvalue());
        Assert.StartsWith(DateTime.Now.Year + "/" + DateTime.Now.Month + "/", PlayerPrefs.GetString("DayString"));
    }
}
