/*
 * Opens a game over saved prefs for level 2 with vibration off, and checks the menu's level,
 * target, start score, play prompt and vibration state.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheSavedLevelInTheMenu()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("CurrentLevelKey", 2);
        PlayerPrefs.SetInt("Vibration", 0);
        GameController game = TestGame.Open(keepSaved: true);

        Assert.Equal(GameController.GameStatement.Menu, game.GameState);
        Assert.Equal(300, game.scoreToPass);
        string screen = GameScene.Screen();
        Assert.Contains("level: 3 -> 4", screen);
        Assert.Contains("score text: 150", screen);
        Assert.Contains("Tap to play", screen);
        Assert.Contains("vibration: off", screen);
    }
}
