using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: opens the game's scene and plays the player's commands, one a line, printing what
/// the screen shows after each.
/// </summary>
public static class Program
{
    const string Usage = "commands: tap | hold N | wait N | click missions | click mission N | click continue | click vibration";

    public static void Main()
    {
        // The ad placements the maker's native side would hand over.
        GalrotorNative.Placements["admob_banner"] = "admob-banner-unit";
        GalrotorNative.Placements["admob_inter"] = "admob-interstitial-unit";
        GalrotorNative.Placements["admob_rewarded"] = "admob-rewarded-unit";
        GalrotorNative.Placements["facebook_banner"] = "facebook-banner-placement";
        GalrotorNative.Placements["facebook_inter"] = "facebook-interstitial-placement";
        GalrotorNative.Placements["facebook_rewarded"] = "facebook-rewarded-placement";

        GameScene.Open(Path.Combine(AppContext.BaseDirectory, "BalanceData.json"));
        GameScene.RunFrames(1);
        Console.WriteLine(GameScene.Screen());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "")
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (!Play(line.Trim().Split(' ')))
            {
                Console.WriteLine(Usage);
                continue;
            }
            Console.WriteLine(GameScene.Screen());
        }
        // Unity writes the player's preferences when the application quits.
        PlayerPrefs.Save();
    }

    public static bool Play(string[] words)
    {
        int count;
        if (words[0] == "tap" && words.Length == 1)
        {
            Hold(1);
        }
        else if (words[0] == "hold" && words.Length == 2 && int.TryParse(words[1], out count) && count > 0)
        {
            Hold(count);
        }
        else if (words[0] == "wait" && words.Length == 2 && int.TryParse(words[1], out count) && count > 0)
        {
            GameScene.RunFrames(count);
        }
        else if (words[0] == "click" && words.Length >= 2)
        {
            Button button = FindButton(words);
            if (button == null)
            {
                return false;
            }
            if (!button.gameObject.activeInHierarchy)
            {
                Console.WriteLine("(that button is not on the screen)");
                return true;
            }
            // As Unity delivers a tap on a button: pressed over it, released, then its click.
            Hold(1, true);
            button.onClick.Invoke();
            GameScene.RunFrames(1);
        }
        else
        {
            return false;
        }
        return true;
    }

    static Button FindButton(string[] words)
    {
        int index;
        if (words[1] == "mission" && words.Length == 3 && int.TryParse(words[2], out index) && index >= 0 && index < 12)
        {
            return GameScene.MissionButtons[index];
        }
        if (words.Length == 2 && words[1] == "missions")
        {
            return GameScene.MissionsButton;
        }
        if (words.Length == 2 && words[1] == "continue")
        {
            return GameScene.ContinueButton;
        }
        if (words.Length == 2 && words[1] == "vibration")
        {
            return GameScene.VibrationButton;
        }
        return null;
    }

    /// <summary>
    /// The pointer is held for count frames, on the game's screen or over a UI object, then let go
    /// for one.
    /// </summary>
    static void Hold(int count, bool overUi = false)
    {
        Host.SetPointer(true, overUi);
        GameScene.RunFrames(count);
        Host.SetPointer(false);
        GameScene.RunFrames(1);
    }
}
