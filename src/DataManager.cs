/*
 * Persists the current level number in PlayerPrefs. Load copies it into the GameController
 * singleton, along with the score to pass and the starting score taken from
 * balanceData.levelsData. Levels past the end of that table get extrapolated scores in steps of
 * 10000. GoNextLevelAndSave increments the stored level, and Level reads it back.
 */
using UnityEngine;


public class DataManager : MonoBehaviour
{
    private string currentLevelKey = "CurrentLevelKey";

    public void Load()
    {
        GameController.Instance.currentLevelIndex = PlayerPrefs.GetInt(currentLevelKey, 0);

        if(GameController.Instance.balanceData.levelsData.Length > PlayerPrefs.GetInt(currentLevelKey, 0))
        {
            // A zero or negative entry leaves scoreToPass at whatever it already held.
            if (GameController.Instance.balanceData.levelsData[PlayerPrefs.GetInt(currentLevelKey, 0)].score > 0)
            {
                GameController.Instance.scoreToPass = GameController.Instance.balanceData.levelsData[PlayerPrefs.GetInt(currentLevelKey, 0)].score;
            }
        }
        else
        {
            int lastLevel = GameController.Instance.balanceData.levelsData.Length - 1;
            // Past the table, with 3 entries (lastLevel 2), last score 500 and saved level 4, this
            // gives 500 + 2*10000 + 10000 = 30500.
            GameController.Instance.scoreToPass = GameController.Instance.balanceData.levelsData[lastLevel].score + ((PlayerPrefs.GetInt(currentLevelKey, 0) - lastLevel) * 10000) + 10000;

        }

        // Level 0 has no previous threshold, so currentScore and startScore are left untouched.
        if (PlayerPrefs.GetInt(currentLevelKey) > 0)
        {
            if (GameController.Instance.balanceData.levelsData.Length > PlayerPrefs.GetInt(currentLevelKey, 0))
            {
                GameController.Instance.currentScore = GameController.Instance.balanceData.levelsData[PlayerPrefs.GetInt(currentLevelKey) - 1].score;
                GameController.Instance.startScore = GameController.Instance.currentScore;
            }
            else
            {
                int lastLevel = GameController.Instance.balanceData.levelsData.Length - 1;
                // This equals this level's scoreToPass minus 10000.
                GameController.Instance.currentScore = GameController.Instance.balanceData.levelsData[lastLevel].score + ((PlayerPrefs.GetInt(currentLevelKey, 0) - lastLevel) * 10000);
                GameController.Instance.startScore = GameController.Instance.currentScore;


            }
        }
    }

    public void GoNextLevelAndSave()
    {
        int level = PlayerPrefs.GetInt(currentLevelKey, 0);

       level++;

        PlayerPrefs.SetInt(currentLevelKey, level);
        PlayerPrefs.Save();
    }

    public int Level
    {
        get { return PlayerPrefs.GetInt(currentLevelKey, 0); }
    }


    /// <summary>
    /// Inspector context-menu action that sets the saved level to the last table index.
    /// </summary>
    [ContextMenu("[Set last level]")]
    private void SetLastLevel()
    {
        PlayerPrefs.SetInt(currentLevelKey, GameController.Instance.balanceData.levelsData.Length - 1);
    }

    /// <summary>
    /// Removes every PlayerPrefs key, not only the level key.
    /// </summary>
    [ContextMenu("[Delete all saved keys]")]
    private void DeleteAllSavedKeys()
    {
        PlayerPrefs.DeleteAll();
    }
}
