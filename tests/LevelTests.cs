/*
 * Plays whole rounds through TestGame's typed commands and checks scoring, tower building, tube
 * and camera motion, level progression, combo effects and the vibration setting. Results are read
 * from the rendered screen text, the engine log, saved prefs and GameController fields. Each test
 * opens a fresh game with prefs cleared, so play starts at the first level.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LandedCakesScoreAndJoinTheRoadCake()
    {
        GameController game = TestGame.Open();
        string screen = TestGame.Play("tap", "wait 250", "hold 6");

        // The column lists the two landed cakes' points, +3 and +1, which add up to the score of
        // 4.
        Assert.Contains("score column: 2 Cakes | +3 | +1", screen);
        Assert.Contains("score text: 4", screen);
        Transform tower = CakeSpawner.Instance.spawnedCakes[0].transform;
        // The first road cake now has three children, and the last one carries a CakeLanding
        // component.
        Assert.Equal(3, tower.childCount);
        Assert.NotNull(tower.GetChild(2).GetComponent<CakeLanding>());
        Assert.Equal(4, game.currentScore);
    }

    [Fact]
    public void TubeRisesOverATowerAndSinksBackWithTheCamera()
    {
        TestGame.Open();
        Transform camera = Camera.main.transform;
        Transform tube = Object.FindObjectOfType<TubeController>().transform;
        TestGame.Play("tap", "wait 200", "hold 100");
        // While the tower is tall, the tube sits between 2.3 and 3, and the camera has pulled back
        // to about z = -15.5.
        Assert.InRange(tube.position.y, 2.3f, 3f);
        Assert.InRange(camera.position.z, -16f, -15f);

        // After 300 more frames both are back near rest, with the tube at y just under 2 and the
        // camera at z -10.
        TestGame.Play("wait 300");
        Assert.InRange(tube.position.y, 1.9f, 2f);
        Assert.InRange(camera.position.z, -10.1f, -10f);
    }

    [Fact]
    public void LevelCompleteSavesAndGoesOnToTheNextLevel()
    {
        GameController game = TestGame.Open();
        string screen = TestGame.Play("tap", "wait 200", "hold 100");

        // levels 1 (50) and 2 (150) both complete
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevelKey"));
        Assert.Contains("level complete: Level 2", screen);
        // After two completions the menu shows levels 3 and 4, and the game now uses target 300
        // and start score 150.
        Assert.Contains("level: 3 -> 4", screen);
        Assert.Equal(300, game.scoreToPass);
        Assert.Equal(150, game.startScore);
        Assert.Equal(GameController.GameStatement.Play, game.GameState);
    }

    [Fact]
    public void ComboSlowsTheRoadAndShowsPerfect()
    {
        GameController game = null;
        string screen = null;
        string log = TestGame.Log(() =>
        {
            game = TestGame.Open();
            screen = TestGame.Play("tap", "wait 200", "hold 100");
        });

        Assert.Contains("perfect: 10xPERFECT", screen);
        Assert.Contains("BUILD!", screen);
        Assert.True(game.isPerfect);
        Assert.InRange(RoadController.speed, 0.1f, 0.5f);
        // The vibrate call appears exactly once in the log for the whole round.
        Assert.Single(log.Split('\n'), l => l == "Handheld.Vibrate()");
    }

    [Fact]
    public void VibrationToggleFlipsAndOnlyOnVibrates()
    {
        TestGame.Open();
        Assert.Contains("vibration: off", TestGame.Play("click vibration"));
        Assert.Equal(0, PlayerPrefs.GetInt("Vibration"));
        // With vibration off, the same combo round writes no vibrate call.
        Assert.DoesNotContain("Handheld.Vibrate()", TestGame.Log(() => TestGame.Play("tap", "wait 200", "hold 100")));

        Assert.Contains("vibration: on", TestGame.Play("click vibration"));
        Assert.Equal(1, PlayerPrefs.GetInt("Vibration"));
    }
}
