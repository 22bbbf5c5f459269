/*
 * Unity asset holding balance tables: per-level score thresholds in levelsData, mission settings
 * in missionsData, and a fixed index-to-score table.
 */
using UnityEngine;

public class BalanceData : ScriptableObject
{
    public LevelData[] levelsData;
    public MissionData[] missionsData;

    /// <summary>
    /// Maps an index to a fixed score: 0→1, 1→3, 2→15, then 5 more per step (3→20 … 8→45), and 50
    /// for 9 and above. A negative index falls through to 1.
    /// </summary>
    public int GetScoreByIndex(int index)
    {
        if (index == 0)
        {
            return 1;
        }
        else if (index == 1)
        {
            return 3;
        }
        else if (index == 2)
        {
            return 15;
        }
        else if (index == 3)
        {
            return 20;
        }
        else if (index == 4)
        {
            return 25;
        }
        else if (index == 5)
        {
            return 30;
        }
        else if (index == 6)
        {
            return 35;

        }
        else if (index == 7)
        {
            return 40;

        }
        else if (index == 8)
        {
            return 45;

        }
        else if (index >= 9)
        {
            return 50;

        }

        return 1;

    }
}

[System.Serializable]
public class LevelData
{
    public int score;
}

[System.Serializable]
public class MissionData
{
    public bool isLimited;
    public int limitedAmount;
    public int height;
    public int cakes;
    public int score;
    public string description;
}
