/*
 * Checks single game rules on a freshly opened game, mostly by setting GameController or
 * RoadController state directly and then calling one method or playing a few frames. Covered are
 * the score-per-index table, targets past the authored levels, mission spawn quotas, the combo and
 * perfect conditions, the score column's colours, layout and scale, road speed-up and slow-down,
 * garbage counting and cakes per press in centre missions. Fired lists the children of the
 * CakeParent-tagged object, and Field reads a private instance field by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests
{
    const GameController.GameMode Arcade = GameController.GameMode.Arcade, Mission = GameController.GameMode.Mission;

    [Fact]
    public void ScoreByIndexSteps()
    {
        BalanceData data = TestGame.Open().balanceData;
        // Indices -1 to 10, then 30, are looked up: -1 and 0 score 1, 1 gives 3, 2 gives 15, each
        // later index adds 5 up to 50 at index 9, and 10 and 30 stay at 50.
        Assert.Equal(new[] { 1, 1, 3, 15, 20, 25, 30, 35, 40, 45, 50, 50, 50 }, Enumerable.Range(-1, 12).Append(30).Select(data.GetScoreByIndex));
    }

    // 10 authored levels, the last target 4000.
    [Theory]
    [InlineData(9, 4000, 3000)]
    [InlineData(10, 24000, 14000)]
    public void LoadPastTheAuthoredLevels(int level, int target, int start)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("CurrentLevelKey", level);
        // The saved level is kept; the score starts at the start value, so level 9 gives 3000 of
        // 4000 and level 10 gives 14000 of 24000.
        GameController game = TestGame.Open(keepSaved: true);
        Assert.Equal(target, game.scoreToPass);
        Assert.Equal(start, game.startScore);
        Assert.Equal(start, game.currentScore);
    }

    [Fact]
    public void LimitedMissionSpawnsItsQuotaAndContinueGivesItAgain()
    {
        GameController game = TestGame.Open(Mission, 7);
        TestGame.Play("tap", "wait 400");
        // Mission 7 stops at 3 cakes; after ContinueGame, 8 more spawn within 1500 frames.
        Assert.Equal(3, CakeSpawner.Instance.spawnedCakes.Count);
        game.ContinueGame();
        TestGame.Play("wait 1500");
        Assert.Equal(3 + 8, CakeSpawner.Instance.spawnedCakes.Count);
    }

    [Theory]
    [InlineData(Arcade, 0, 4, false, false)]
    [InlineData(Arcade, 0, 5, true, true)]
    [InlineData(Arcade, 0, 6, false, true)]
    [InlineData(Mission, 7, 4, true, true)]
    [InlineData(Mission, 7, 5, false, true)]
    [InlineData(Mission, 0, 5, false, false)]
    public void ComboOnlyAtTheTargetPerfectFromThenOn(GameController.GameMode mode, int mission, int inRow, bool combo, bool perfect)
    {
        // cakesInRowCounter is set directly: in arcade the combo holds only at 5 and perfect from
        // 5 on, mission 7 moves both to 4, and mission 0 has neither at 5.
        TestGame.Open(mode, mission).cakesInRowCounter = inRow;
        Assert.Equal(combo, CakeSpawner.Instance.ComboCondition());
        Assert.Equal(perfect, CakeSpawner.Instance.PerfectCondition());
    }

    [Fact]
    public void ScoreColumnColoursPositionsAndScale()
    {
        TestGame.Open();
        UIController ui = GameScene.UI;
        Transform column = Field<Transform>(ui, "container");
        Color[] colors = Field<Color[]>(ui, "scoreColors");
        // the colour index after each new line: 3+ lines, 6+, 10+, then 12+ back to 1
        int[] expected = { 0, 0, 1, 1, 1, 2, 2, 2, 2, 3, 3, 1, 1 };
        for (int i = 0; i < 24; i++)
        {
            // Each call adds a line to the column, and child 0's colour is checked against the
            // expected index for that many lines.
            ui.ShowNewScore();
            if (i == 1)
            {
                // After the second call, the first three children sit at y -213.5, -172 and
                // -120.5.
                Assert.Equal(new[] { -213.5f, -172f, -120.5f }, Enumerable.Range(0, 3).Select(c => column.GetChild(c).localPosition.y));
            }
            if (i < expected.Length)
            {
                Assert.Equal(colors[expected[i]], column.GetChild(0).GetComponent<Text>().color);
            }
        }
        // 24 calls leave 25 children in the column, and its scale has shrunk to 0.8.
        Assert.Equal(25, column.childCount);
        Assert.Equal(0.8f, column.localScale.x, 4);
    }

    [Theory]
    [InlineData(Arcade, 24, 1)]
    [InlineData(Arcade, 26, 1.03f)]
    [InlineData(Arcade, 31, 1.07f)]
    [InlineData(Arcade, 36, 1.12f)]
    [InlineData(Arcade, 41, 1.15f)]
    [InlineData(Arcade, 46, 1.25f)]
    [InlineData(Mission, 46, 1)]
    public void RoadSpeedsUpNearTheLevelsEnd(GameController.GameMode mode, int score, float scale)
    {
        TestGame.Open(mode, 2).currentScore = score;
        TestGame.Play("tap");
        Transform cake = CakeSpawner.Instance.spawnedCakes[0].transform;
        float x = cake.position.x;
        TestGame.Play("wait 100");
        // The distance the first road cake moves in 100 frames is the speed factor: in arcade it
        // is 1 at score 24 and rises to 1.25 at 46, while in a mission it stays 1.
        Assert.Equal(scale, x - cake.position.x, 4);
    }

    [Fact]
    public void RoadRecoversAfterSlowDown()
    {
        GameController game = TestGame.Open();
        game.isPerfect = true;
        RoadController.SlowDown();
        // two road parts: each steps the shared speed
        TestGame.Play("wait 10");
        // After 10 frames the speed is 0.16 and isPerfect still holds; by 170 frames the speed is
        // back near 1 and isPerfect is cleared.
        Assert.Equal(0.16f, RoadController.speed, 4);
        Assert.True(game.isPerfect);
        TestGame.Play("wait 160");
        Assert.Equal(1f, RoadController.speed, 1);
        Assert.False(game.isPerfect);
    }

    [Theory]
    [InlineData(Mission, 1)]
    [InlineData(Arcade, 0)]
    public void GarbageCountsOnlyRoadCakesInMissions(GameController.GameMode mode, int lost)
    {
        GameController game = TestGame.Open(mode);
        // the fired cakes all miss, the first road cake then passes the garbage
        TestGame.Play("tap", "wait 100", "hold 30", "wait 500");
        // Mission mode counts the one road cake that reaches the garbage and arcade counts none;
        // in both modes all 6 fired cakes end up inactive.
        Assert.Equal(lost, game.deletedFirstCakes);
        Assert.Equal(6, Fired().Count(c => !c.gameObject.activeSelf));
    }

    [Theory]
    [InlineData(3, 2)]
    [InlineData(8, 2)]
    [InlineData(11, 2)]
    [InlineData(2, 20)]
    public void OneCakeAPressInTheCentreMissions(int mission, int fired)
    {
        TestGame.Open(Mission, mission);
        TestGame.Play("tap", "wait 100", "hold 50", "hold 50");
        // Two holds of 50 frames fire 2 cakes in missions 3, 8 and 11, but 20 in mission 2.
        Assert.Equal(fired, Fired().Length);
    }

    static Transform[] Fired()
    {
        // Fired cakes are the children of the object tagged CakeParent, in child order.
        Transform parent = GameObject.FindGameObjectWithTag("CakeParent").transform;
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToArray();
    }

    static T Field<T>(object target, string name)
    {
        // Reads a private instance field by name and casts it to T, so a wrong name or type fails
        // here.
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
