/*
 * Runs the game in mission mode to check the missions list, the four kinds of mission goal, the
 * game-over second-chance offer and the rewarded-ad continue. A mission is chosen through
 * GameController's static mode and index before the scene opens, and completion is read back from
 * the Mission_<index> pref. The static RewardBasedVideoAd.ClosesEarly flag steers the rewarded ad,
 * and a finally block resets it so later tests see the default.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class MissionTests
{
    const GameController.GameMode Mission = GameController.GameMode.Mission;

    [Fact]
    public void MissionsListChoosesAMissionWithItsLimit()
    {
        TestGame.Open();
        // Mission 2 is saved as complete and its block image is hidden first, so opening the list
        // has to turn it on from the saved flag; mission 1 is not saved and its image stays off.
        PlayerPrefs.SetInt("Mission_2", 1);
        GameScene.UI.missionBlockImageList[2].SetActive(false);
        string screen = TestGame.Play("click missions");
        Assert.StartsWith("state: Menu, level mode", screen);
        Assert.Contains("missions list: open", screen);
        Assert.True(GameScene.UI.missionBlockImageList[2].activeSelf);
        Assert.False(GameScene.UI.missionBlockImageList[1].activeSelf);

        screen = TestGame.Play("click mission 1");
        Assert.StartsWith("state: Menu, mission 1", screen);
        Assert.Contains("mission: Build one tower of 8 cakes", screen);
        // "0 / 1" is progress toward a goal of one tower, and no level line appears in mission
        // mode.
        Assert.Contains("score text: 0 / 1", screen);
        Assert.DoesNotContain("level:", screen);
        TestGame.Play("tap", "wait 900");
        // Mission 1 has spawned 5 cakes after 900 frames, with no input after the first tap.
        Assert.Equal(5, CakeSpawner.Instance.spawnedCakes.Count);
    }

    // Counters start near the goal where playing it all out would take long.
    [Theory]
    [InlineData(0, "towersTallerThanFiveCounter", 9, 250, 20)]
    [InlineData(1, "missionScore", 0, 200, 100)]
    [InlineData(2, "missionScore", 500, 200, 100)]
    [InlineData(3, "placedInTheCenter", 2, 297, 1)]
    public void EachKindOfGoalCompletesOnce(int mission, string counter, int start, int wait, int hold)
    {
        GameController game = TestGame.Open(Mission, mission);
        // The counter is a public field named in the data row; reflection sets its start value
        // before play.
        typeof(GameController).GetField(counter).SetValue(game, start);
        string screen = TestGame.Play("tap", "wait " + wait, "hold " + hold);

        // The mission is saved as complete, the game ends on the restart prompt, and even after
        // 2200 more frames no second chance is offered.
        Assert.Equal(1, PlayerPrefs.GetInt("Mission_" + mission));
        Assert.Contains("level complete: Level " + (mission + 1), screen);
        Assert.Contains("Tap to restart", screen);
        Assert.Equal(GameController.GameStatement.GameOver, game.GameState);
        Assert.DoesNotContain("second chance", TestGame.Play("wait 2200"));
        PlayerPrefs.DeleteKey("Mission_" + mission);
        // With the flag deleted, a second CompleteLevel in the same game does not write it back.
        game.CompleteLevel();
        Assert.Equal(0, PlayerPrefs.GetInt("Mission_" + mission));
    }

    [Fact]
    public void GameOverOffersASecondChanceAndATapRestarts()
    {
        GameController game = TestGame.Open(Mission, 1);
        string screen = TestGame.Play("tap", "wait 1300");
        Assert.Equal(GameController.GameStatement.GameOver, game.GameState);
        // The offer starts at 8.0 seconds, and 410 more frames are enough for it to disappear.
        Assert.Contains("second chance: 8.0 s, click continue", screen);
        Assert.Contains("Tap to restart", screen);
        Assert.DoesNotContain("second chance", TestGame.Play("wait 410"));

        // A tap after the offer lapses shows an interstitial and reloads, so
        // GameController.Instance is a new object, in the menu for the same mission.
        string log = TestGame.Log(() => screen = TestGame.Play("tap"));
        Assert.Contains("InterstitialAd (admob-inter) shown", log);
        Assert.NotSame(game, GameController.Instance);
        Assert.StartsWith("state: Menu, mission 1", screen);
        Assert.Contains("Tap to play", screen);
    }

    [Fact]
    public void WatchedAdContinuesOncePerGame()
    {
        GameController game = TestGame.Open(Mission, 1);
        string screen = TestGame.Play("tap", "wait 200", "hold 30", "wait 1100", "click continue");

        Assert.Equal(GameController.GameStatement.Play, game.GameState);
        Assert.DoesNotContain("second chance", screen);
        Assert.EndsWith("(cakes on them): 2.99 (0)", screen);
        // After the ad continue, deletedFirstCakes is still 0 and 6 cakes have spawned.
        Assert.Equal(0, game.deletedFirstCakes);
        Assert.Equal(6, CakeSpawner.Instance.spawnedCakes.Count);

        // A second game over in the same game offers no second chance, so the continue is given
        // once.
        screen = TestGame.Play("wait 1300");
        Assert.Equal(GameController.GameStatement.GameOver, game.GameState);
        Assert.DoesNotContain("second chance", screen);
    }

    [Fact]
    public void AdClosedEarlyShowsTheMenu()
    {
        try
        {
            // Set before the game opens so the ad shown by click continue closes early, and the
            // game stays over with only the restart prompt.
            RewardBasedVideoAd.ClosesEarly = true;
            GameController game = TestGame.Open(Mission, 1);
            string screen = TestGame.Play("tap", "wait 1300", "click continue");

            Assert.DoesNotContain("second chance", screen);
            Assert.Contains("Tap to restart", screen);
            Assert.Equal(GameController.GameStatement.GameOver, game.GameState);
        }
        finally
        {
            RewardBasedVideoAd.ClosesEarly = false;
        }
    }
}
