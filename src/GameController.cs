/*
 * Runs one play session as a scene singleton. Awake loads saved progress, and Start starts the ad
 * system and sets up the menu for the current mode. Update turns a tap outside the UI into the
 * start of play or, after the run ends, into an interstitial and a scene reload. Each landed cake
 * arrives through ScoreLandedCake, which scores it for the current mode and calls CompleteLevel at
 * the target; GameOver ends the run, and ContinueGame resets the board for a second chance.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the run's state and score, starts and ends play, and scores each landed cake in the level
/// mode or the chosen mission.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController _instance;

    /// <summary>
    /// Found with FindObjectOfType on first read. The setter fills only an empty slot, so it never
    /// replaces a live controller. After LoadScene destroys the old one, Unity's == treats it as
    /// null, and the next read finds the new controller.
    /// </summary>
    public static GameController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameController>();
            }
            return _instance;
        }
        set
        {
            if (_instance == null)
            {
                _instance = value;
            }
        }
    }

    public enum GameMode
    {
        Arcade,
        Mission
    }

    public enum GameStatement
    {
        Menu,
        Play,
        GameOver,
        Pause
    }

    // Static, so the chosen mode and mission outlive the scene reload.
    public static GameMode gameMode = GameMode.Arcade;
    public static int currentMissionIndex;

    [Header("References")]
    public BalanceData balanceData;
    public UIController uiController;
    [SerializeField] DataManager dataManager;
    [SerializeField] TubeController tubeController;

    [Space(10)]
    public float roadSpeed;
    /// <summary>
    /// Menu becomes Play on the first tap and GameOver in EndRun; a tap in GameOver reloads the
    /// scene, which starts again at Menu.
    /// </summary>
    public GameStatement GameState = GameStatement.Menu;

    [Header("Level")]
    public int currentLevelIndex;
    public int scoreToPass;
    public int currentScore;
    public int startScore;

    [Header("Mission")]
    public int missionScore;
    public int towerNumber;
    public int towersTallerThanFiveCounter;
    public bool towerTallerThenN;
    public int placedInTheCenter;
    public int deletedFirstCakes;
    public bool isMissionCompleted;

    [Space(10)]
    public int cakesInRowCounter;
    public bool isSecondChanceUsed;
    public bool isPerfect;

    void Awake()
    {
        // Before UIController.Start, which shows the loaded level.
        dataManager.Load();
    }

    void Start()
    {
        AdsConfig.GetIdsFromNative();
        AdsSystem.Ads.Instance.Init();

        uiController.ShowMenuUI();
        uiController.ShowMissionsButton();
        if (gameMode == GameMode.Mission)
        {
            uiController.ShowMissionDescription();
            uiController.ShowScoreToPassDisplay();
            uiController.HideProgressBars();
        }
        else
        {
            uiController.HideMissionDescription();
        }
    }

    void Update()
    {
        // A press on a button is that button's tap, not one on the game's screen.
        if (Input.GetMouseButtonDown(0) && !IsPointerOverUI())
        {
            if (GameState == GameStatement.Menu)
            {
                GameState = GameStatement.Play;
                uiController.HideMenuUI();
                uiController.HideMissionsUI();
                uiController.ShowInGameUI();
            }
            else if (GameState == GameStatement.GameOver)
            {
                // The reload resets every instance field, while the static gameMode and
                // currentMissionIndex carry over.
                AdsSystem.Ads.Instance.ShowInterstitial();
                SceneManager.LoadScene(0);
            }
        }
    }

    bool IsPointerOverUI()
    {
        // With a touch, the first finger's id is checked; without one, the no-argument overload
        // checks the mouse.
        if (Input.touchCount > 0)
        {
            return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        }
        return EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// Wired to the mission buttons of the missions list.
    /// </summary>
    public void ChooseMission(int index)
    {
        gameMode = GameMode.Mission;
        currentMissionIndex = index;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Called by a fired cake that has just landed on a tower holding cakesOnTower fired cakes.
    /// </summary>
    public void ScoreLandedCake(int cakesOnTower)
    {
        // Counts every landing until ResetCombo zeroes it; the perfect-hit display is given this
        // count.
        cakesInRowCounter++;
        // cakesOnTower counts the fired cakes on the tower before this one joined. A first cake on
        // a bare road cake scores GetScoreByIndex(0), and one landing on two stacked cakes scores
        // GetScoreByIndex(2).
        int points = balanceData.GetScoreByIndex(cakesOnTower);
        if (gameMode == GameMode.Arcade)
        {
            currentScore += points;
        }
        else
        {
            missionScore += points;
        }

        uiController.ShowNewScore();
        uiController.UpdateBackgroundProgressBar();

        if (CakeSpawner.Instance.ComboCondition())
        {
            ActivateCombo();
        }
        if (CakeSpawner.Instance.PerfectCondition())
        {
            uiController.UpdatePerfectHit(cakesInRowCounter);
        }

        if (gameMode == GameMode.Mission)
        {
            CakeSpawner.Instance.MissionListener();
            // Only the score missions (2, 4, 7 and 9) have a score target.
            int missionTarget = balanceData.missionsData[currentMissionIndex].score;
            // The > 0 test matters: with a target of 0, missionScore >= 0 would complete the
            // mission on its first landing.
            if (missionTarget > 0 && missionScore >= missionTarget)
            {
                CompleteLevel();
            }
        }
        else if (currentScore >= scoreToPass)
        {
            CompleteLevel();
        }
        uiController.UpdateScoreToPass();
    }

    public void CompleteLevel()
    {
        // An arcade level is completed without ending the run: the state stays Play, the next
        // level is saved and loaded, and the displays refresh.
        if (gameMode == GameMode.Arcade)
        {
            uiController.ShowLevelComplete();
            dataManager.GoNextLevelAndSave();
            dataManager.Load();
            uiController.UpdateLevelsDisplays();
            uiController.UpdateBackgroundProgressBar();
        }
        else if (isMissionCompleted == false)
        {
            isMissionCompleted = true;
            PlayerPrefs.SetInt("Mission_" + currentMissionIndex, 1);
            PlayerPrefs.Save();
            uiController.ShowLevelComplete();
            EndRun();
        }
    }

    public void GameOver()
    {
        // The run ends first, so the next tap restarts unless ContinueGame brings it back to Play.
        EndRun();
        uiController.ShowSecondChance();
    }

    void EndRun()
    {
        GameState = GameStatement.GameOver;
        uiController.UpdateTapToRestart();
        uiController.ShowMenuUI();
    }

    /// <summary>
    /// The second chance, after a watched rewarded ad: the board is cleared and the road cakes given
    /// again.
    /// </summary>
    public void ContinueGame()
    {
        // Marks the second chance as spent; nothing in this class clears it, so it lasts until the
        // scene reloads.
        isSecondChanceUsed = true;
        uiController.HideSecondChanceUI();
        uiController.HideMenuUI();
        CakeSpawner.Instance.ClearSpawnedCakes();
        tubeController.ClearFiredProjectiles();
        tubeController.ResetTubePosition();
        uiController.ClearScore();
        CakeSpawner.Instance.ResetMissionSecondChance();
        GarbageController.Instance.ResetGarbageMission();
        GameState = GameStatement.Play;
    }

    public void ActivateCombo()
    {
        isPerfect = true;
        RoadController.SlowDown();
        uiController.ShowPerfectBackground();
        uiController.EnableBuildText();
        // The key reads 1 when it was never saved, so vibration is on by default.
        if (PlayerPrefs.GetInt("Vibration", 1) == 1)
        {
            Handheld.Vibrate();
        }
    }

    public void ResetCombo()
    {
        // Only the row counter is zeroed; isPerfect stays as ActivateCombo left it.
        cakesInRowCounter = 0;
    }
}
