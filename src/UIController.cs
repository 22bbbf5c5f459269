/*
 * Runs the game's UI from GameController state. It toggles groups of menu, in-game, mission and
 * second-chance objects and builds a growing stack of score texts for the current tower. It shows
 * a perfect-streak label that hides 4 seconds after the latest hit, colors level labels and
 * progress bars by level, and fills the mission progress label. It also keeps the vibration
 * setting in PlayerPrefs and shows a timed level-complete panel. Each frame, Update eases both
 * sliders toward their targets, counts down the second-chance window and fades the camera and
 * floor toward white.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance; being public, it can also be assigned directly.
    /// </summary>
    public static UIController _instance;

    /// <summary>
    /// The getter searches the scene only while the field is null; the setter ignores any value
    /// once an instance is held.
    /// </summary>
    public static UIController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIController>();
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

    /// <summary>
    /// Starts at 999 so the first perfect hit of any other value plays the animation.
    /// </summary>
    int lastPerfectValue = 999;

    [Header("UI items lists")]
    [SerializeField] Camera camera;
    [SerializeField] Renderer floorRenderer;
    [SerializeField] GameObject[] menuItems;
    [Space(5)]
    [SerializeField] GameObject[] inGameItems;
    [Space(5)]
    [SerializeField] GameObject[] missionsItems;
    [Space(5)]
    [SerializeField] GameObject[] secondChanceItems;
    [Space(10)]
    [SerializeField] GameObject missionsButton;
    [SerializeField] GameObject middleMisionButton;
    [SerializeField] Text tapToPlayDisplay;
    [SerializeField] public Text buildText;
    [SerializeField] Color cameraPerfectColor;
    [SerializeField] Color[] perfectColor;
    
    [SerializeField] public Text perfectDisplay;
    [SerializeField] Color[] scoreColors;
    Color currentScoreColor;

    [Space(5)]
    [SerializeField] Text scoreDisplayOrigin;
    [SerializeField] Transform container;
    float containerScale;
    [SerializeField] Vector3 startPosition;
    Vector3 offset;
    [Space(5)]
    [SerializeField] Color[] levelsColors;
    [SerializeField] Image currentLevelBackgroundImage;
    [SerializeField] Image nextLevelBackgroundImage;
    [SerializeField] Image fillProgressImage;
    [SerializeField] Text currentLevelDisplay;
    [SerializeField] Text nextLevelDisplay;
    [SerializeField] Slider progressSlider;
    float progressBarValue;
    [SerializeField] Slider backgroundSlider;
    float backgroundBarValue;
    [Space(5)]
    [SerializeField] Text scoreToPassDisplay;
    [SerializeField] Animation scoreToPassAnimation;
    [Space(5)]
    [SerializeField] Text missionDescriprionDisplay;
    [Space(5)]
    [SerializeField] public List<GameObject> missionBlockImageList = new List<GameObject>();
    [Space(5)]
    [SerializeField] Image secondChanceTimeCircle;
    [Space(5)]
    [SerializeField] Image levelCompletedPanel;
    [SerializeField] Text levelCompletedLevelDisplay;
    [Space(5)]
    [SerializeField] GameObject[] vibrationStateImages;

    List<Text> scoreDisplays = new List<Text>();
    Coroutine coroutinePerfectText;
    /// <summary>
    /// Compared in UpdateScoreToPass to decide whether the label changed and should animate; it is
    /// only updated when the animation plays.
    /// </summary>
    string lastScoreToPassText = "123456789";
    /// <summary>
    /// True only while Start runs, so the initial UpdateScoreToPass call sets the text without
    /// animating.
    /// </summary>
    bool invokeAtStart = true;
    bool isSecondChanceShowing;
    float secondChanceTimer;
    /// <summary>
    /// Next slot in scoreDisplays; 0 means the stack is empty.
    /// </summary>
    int index;

    private void Start()
    {
        UpdateLevelsDisplays();
        UpdateFrontProgressBar();
        UpdateScoreToPass();
        SetupVibrationButton();
        invokeAtStart = false;
    }

    public void ShowNewScore()
    {
        // The first call adds an extra text and resets the scale. After it, slot 0 shows "+" and
        // the gain for cake 0, and slot 1 shows "1 Cakes".
        if (index == 0)
        {
            containerScale = 1;
            container.transform.localScale = new Vector3(containerScale, containerScale, 1);
            GameObject clone = Instantiate(scoreDisplayOrigin.gameObject, container.transform.position, container.transform.rotation, container);
            scoreDisplays.Add(clone.GetComponent<Text>());
            offset.y += 31.5f;

            index++;
        }
        // From the fifteenth slot on, each new text shrinks the container by 0.02; e.g. at index
        // 20 the scale is 1 − 6 × 0.02 = 0.88.
        if (index >= 15)
        {
            containerScale -= 0.02f;
            container.transform.localScale = new Vector3(containerScale, containerScale, 1);
        }
        GameObject clone2 = Instantiate(scoreDisplayOrigin.gameObject, container.transform.position, container.transform.rotation, container);
        scoreDisplays.Add(clone2.GetComponent<Text>());

        scoreDisplays[index].text = index + " Cakes";
        // Overwrites the previous "N Cakes" line with its gain, so only the newest line shows the
        // count.
        scoreDisplays[index-1].text = "+" + GameController.Instance.balanceData.GetScoreByIndex(index-1);

        UpdateScoreDisplaysColor();
        SetupScoreDisplaysColor();
        // Color and layout are reapplied to every text on each call.
        SetupScoreDisplaysTransform();

        offset.y += 31.5f;

        index++;
    }

    public void ContinueBtn()
    {
        // The third callback hides the second-chance UI and shows the menu; the fourth continues
        // the game. Each of them then calls RequestRewarded again with all-null callbacks.
        AdsSystem.Ads.Instance.RequestRewarded((bool res) =>
        {
            
        },
        null,
        () =>
        {
            // gift
            HideSecondChanceUI();
            ShowMenuUI();
            AdsSystem.Ads.Instance.RequestRewarded(null, null, null, null);
        },
        () =>
        {
            // start
            GameController.Instance.ContinueGame();
            AdsSystem.Ads.Instance.RequestRewarded(null, null, null, null);
        });

        // The callbacks are registered before the ad is shown.
        AdsSystem.Ads.Instance.ShowRewarded();

    }

    public void ClearScore()
    {
        for (int i = 0; i < scoreDisplays.Count; i++)
        {
            // Destroys the text objects; resetting index makes the next ShowNewScore start again
            // with the extra first text.
            Destroy(scoreDisplays[i].gameObject);
        }
        scoreDisplays.Clear();
        offset = Vector3.zero;
        index = 0;
    }

    void UpdateScoreDisplaysColor()
    {
        // Checked highest first: 0–2 uses color 0, 3–5 color 1, 6–9 color 2, 10–11 color 3, and 12
        // or more goes back to color 1. scoreColors needs at least four entries.
        if (index >= 12)
        {
            currentScoreColor = scoreColors[1];
        }
        else if (index >= 10)
        {
            currentScoreColor = scoreColors[3];
        }
        else if (index >= 6)
        {
            currentScoreColor = scoreColors[2];
        }
        else if (index >= 3)
        {
            currentScoreColor = scoreColors[1];
        }
        else if (index >= 0)
        {
            currentScoreColor = scoreColors[0];
        }
    }

    void SetupScoreDisplaysColor()
    {
        for (int i = 0; i < scoreDisplays.Count; i++)
        {
            scoreDisplays[i].color = currentScoreColor;
        }
    }

    void SetupScoreDisplaysTransform()
    {
        // Grows 15 per text, shifting the whole stack down as it grows.
        float maxSize = scoreDisplays.Count * 15;
        for (int i = 0; i < scoreDisplays.Count; i++)
        {
            scoreDisplays[i].fontSize = 32;
            // The last two texts are enlarged to 44 plus the count. The second-last has just been
            // rewritten by ShowNewScore, so each gain line ends up with one two-space indent.
            if (i >= scoreDisplays.Count - 2)
            {
                if(i == scoreDisplays.Count - 2)
                {
                    scoreDisplays[i].text = "  " + scoreDisplays[i].text;
                }
                scoreDisplays[i].fontSize = 44 + scoreDisplays.Count;
            }

            var finalOffset = new Vector3(0, 0, 0);
            // E.g. with 3 texts, maxSize is 45: slot 0 sits at −13.5, slot 1 at 18 + 10 = 28, and
            // slot 2 at 49.5 + 30 = 79.5.
            finalOffset.y = 31.5f * (i + 1);
            finalOffset.y -= maxSize;

            // With exactly two texts the last one is raised 20 instead of 30.
            if (i == scoreDisplays.Count - 1 && scoreDisplays.Count == 2)
            {
                finalOffset.y += 20;
            }
            if (i == scoreDisplays.Count - 2 && scoreDisplays.Count > 1)
            {
                finalOffset.y += 10;
            }
            if (i == scoreDisplays.Count - 1 && scoreDisplays.Count > 2)
            {
                finalOffset.y += 30;
            }

            scoreDisplays[i].transform.localPosition = startPosition + finalOffset;
        }
    }

    void SetPerfectTextColor(int value) 
    {
        // Bands are 0–2, 3–4, 5–7, 8–9, 10–11 and 12 or more, so perfectColor needs six entries.
        // The build text always matches the perfect label.
        if (value < 3)
        {
            perfectDisplay.color = perfectColor[0];
            buildText.color = perfectColor[0];
        }
        else if (value >= 3 && value < 5)
        {
            perfectDisplay.color = perfectColor[1];
            buildText.color = perfectColor[1];
        }
        else if (value >= 5 && value < 8)
        {
            perfectDisplay.color = perfectColor[2];
            buildText.color = perfectColor[2];
        }
        else if (value >= 8 && value < 10)
        {
            perfectDisplay.color = perfectColor[3];
            buildText.color = perfectColor[3];
        }
        else if (value >= 10 && value < 12)
        {
            perfectDisplay.color = perfectColor[4];
            buildText.color = perfectColor[4];
        }
        else
        {
            perfectDisplay.color = perfectColor[5];
            buildText.color = perfectColor[5];
        }
    }

    void PlayAnimationPerfectText(int value)
    {
        // The pop animation plays only when the streak value changes.
        if (lastPerfectValue != value)
        {
            perfectDisplay.gameObject.GetComponent<Animation>().Play();
            lastPerfectValue = value;
        }
    }

    public void EnableBuildText()
    {
        buildText.gameObject.SetActive(true);
    }

    IEnumerator DisableBuildTextDelay()
    {
        yield return new WaitForSeconds(4);
        buildText.gameObject.SetActive(false);
    }

    public void DisableBuildText()
    {
        buildText.gameObject.SetActive(false);
    }

    IEnumerator PerfectTextManage()
    {
        yield return new WaitForSeconds(4);
        // Goes through the static Instance rather than this object.
        Instance.ClearPerfect();
    }

    public void UpdatePerfectHit(int value) //run every time when player get Perfect Item
    {
        SetPerfectTextColor(value);

        perfectDisplay.text = value + "xPERFECT";

        perfectDisplay.gameObject.SetActive(true);

        PlayAnimationPerfectText(value);

        // Restarting the timer means the label hides 4 seconds after the most recent perfect hit,
        // not the first.
        if (coroutinePerfectText != null)
        {
            StopCoroutine(coroutinePerfectText);
        }

        coroutinePerfectText = StartCoroutine(PerfectTextManage());
    }

    public void ClearPerfect()
    {
        perfectDisplay.gameObject.SetActive(false);
    }

    public void UpdateScoreToPass()
    {
        // Arcade shows the current score. Mission shows a per-mission counter against a fixed
        // target, and mission indices other than 0–11 leave the text unchanged.
        if (GameController.gameMode == GameController.GameMode.Arcade)
        {
            scoreToPassDisplay.text = (GameController.Instance.currentScore).ToString();
        }
        else if (GameController.gameMode == GameController.GameMode.Mission)
        {
            if (GameController.currentMissionIndex == 0)
            {
                scoreToPassDisplay.text = GameController.Instance.towersTallerThanFiveCounter.ToString() + " / 10";
            }
            else if (GameController.currentMissionIndex == 1)
            {
                if (GameController.Instance.towerTallerThenN == true)
                {
                    scoreToPassDisplay.text = "1 / 1";
                }
                else
                {
                    scoreToPassDisplay.text = "0 / 1";
                }
            }
            else if (GameController.currentMissionIndex == 2)
            {
                scoreToPassDisplay.text = GameController.Instance.missionScore.ToString() + " / 600";
            }
            else if (GameController.currentMissionIndex == 3)
            {
                scoreToPassDisplay.text = GameController.Instance.placedInTheCenter.ToString() + " / 3";
            }
            else if (GameController.currentMissionIndex == 4)
            {
                scoreToPassDisplay.text = GameController.Instance.missionScore.ToString() + " / 800";
            }
            else if (GameController.currentMissionIndex == 5)
            {
                scoreToPassDisplay.text = GameController.Instance.towersTallerThanFiveCounter.ToString() + " / 10";
            }
            else if (GameController.currentMissionIndex == 6)
            {
                if (GameController.Instance.towerTallerThenN == true)
                {
                    scoreToPassDisplay.text = "1 / 1";
                }
                else
                {
                    scoreToPassDisplay.text = "0 / 1";
                }
            }
            else if (GameController.currentMissionIndex == 7)
            {
                scoreToPassDisplay.text = GameController.Instance.missionScore.ToString() + " / 800";
            }
            else if (GameController.currentMissionIndex == 8)
            {
                scoreToPassDisplay.text = GameController.Instance.placedInTheCenter.ToString() + " / 5";
            }
            else if (GameController.currentMissionIndex == 9)
            {
                scoreToPassDisplay.text = GameController.Instance.missionScore.ToString() + " / 1000";
            }
            else if (GameController.currentMissionIndex == 10)
            {
                scoreToPassDisplay.text = GameController.Instance.towersTallerThanFiveCounter.ToString() + " / 10";
            }
            else if (GameController.currentMissionIndex == 11)
            {
                scoreToPassDisplay.text = GameController.Instance.placedInTheCenter.ToString() + " / 10";
            }
        }

        // Animates only when the text differs from the last animated text and Start has finished.
        if (lastScoreToPassText != scoreToPassDisplay.text && invokeAtStart == false)
        {
            scoreToPassAnimation.Play();
            lastScoreToPassText = scoreToPassDisplay.text;
        }
    }

    /// <summary>
    /// Yields currentLevelIndex modulo the number of level colors; e.g. level index 7 with 5 colors
    /// steps 1,2,3,4,0,1,2 and returns 2.
    /// </summary>
    int GetColorIndex()
    {
        int colorIndex = 0;
        for (int i = 0; i < GameController.Instance.currentLevelIndex; i++)
        {
            colorIndex++;
            if (colorIndex > levelsColors.Length - 1)
            {
                colorIndex = 0;
            }
        }
        return colorIndex;
    }

    public void UpdateLevelsDisplays()
    {
        // Level labels are 1-based, so index 0 shows 1 and 2.
        currentLevelDisplay.text = (GameController.Instance.currentLevelIndex + 1).ToString();
        nextLevelDisplay.text = (GameController.Instance.currentLevelIndex + 2).ToString();

        int colorIndex = GetColorIndex();

        currentLevelBackgroundImage.color = levelsColors[colorIndex];
        fillProgressImage.color = levelsColors[colorIndex];
        // When the current color is the last one, the next-level color wraps to the first.
        if (colorIndex > levelsColors.Length - 2)
        {
            nextLevelBackgroundImage.color = levelsColors[0];
        }
        else
        {
            nextLevelBackgroundImage.color = levelsColors[colorIndex+1];
        }
    }

    public void UpdateBackgroundProgressBar()
    {
        // Fraction of the way from startScore to scoreToPass; e.g. 150 between 100 and 300 gives
        // 0.25.
        backgroundBarValue = (GameController.Instance.currentScore - GameController.Instance.startScore) / (float)(GameController.Instance.scoreToPass - GameController.Instance.startScore);
    }

    public void UpdateFrontProgressBar()
    {
        // The front bar only catches up to the background target when this is called;
        // TubeController calls it while the tube is not blocked.
        progressBarValue = backgroundBarValue;
    }

    public void UpdateTapToRestart()
    {
        tapToPlayDisplay.text = "Tap to restart";
    }

    public void ShowInGameUI()
    {
        foreach(GameObject item in inGameItems)
        {
            item.SetActive(true);
        }
    }

    public void HideInGameUI()
    {
        foreach (GameObject item in inGameItems)
        {
            item.SetActive(false);
        }
    }

    public void ShowMenuUI()
    {
        foreach (GameObject item in menuItems)
        {
            item.SetActive(true);
        }
    }

    public void HideMenuUI()
    {
        foreach (GameObject item in menuItems)
        {
            item.SetActive(false);
        }
    }

    public void ShowMissionsUI()
    {
        middleMisionButton.SetActive(false);
        foreach (GameObject item in missionsItems)
        {
            item.SetActive(true);
        }
        UpdateLockMissionImage();
    }

    public void HideMissionsUI()
    {
        foreach (GameObject item in missionsItems)
        {
            item.SetActive(false);
        }
    }

    public void ShowSecondChance()
    {
        // The second chance is offered only once, while GameController reports it unused.
        if (GameController.Instance.isSecondChanceUsed == false)
        {
            foreach (GameObject item in secondChanceItems)
            {
                item.SetActive(true);
            }
            // Opens a 10-second window that Update counts down, hiding the items when it runs out.
            secondChanceTimer = 10;
            isSecondChanceShowing = true;

        }
    }

    public void HideSecondChanceUI()
    {
        foreach (GameObject item in secondChanceItems)
        {
            item.SetActive(false);
        }
        isSecondChanceShowing = false;
    }

    public void SetupVibrationButton()
    {
        // Enabled
        if (PlayerPrefs.GetInt("Vibration", 1) == 1)
        {
            vibrationStateImages[0].SetActive(true);
            vibrationStateImages[1].SetActive(false);

            PlayerPrefs.SetInt("Vibration", 1);
        }
        else if (PlayerPrefs.GetInt("Vibration", 1) == 0)
        {
            vibrationStateImages[0].SetActive(false);
            vibrationStateImages[1].SetActive(true);
        }
    }

    public void ChangeVibrationState()
    {
        // Toggles between 1 and 0; any other stored value leaves both images and the key
        // unchanged.
        if (PlayerPrefs.GetInt("Vibration", 1) == 1)
        {
            vibrationStateImages[0].SetActive(false);
            vibrationStateImages[1].SetActive(true);

            PlayerPrefs.SetInt("Vibration", 0);
        }
        else if (PlayerPrefs.GetInt("Vibration", 1) == 0)
        {
            vibrationStateImages[0].SetActive(true);
            vibrationStateImages[1].SetActive(false);

            PlayerPrefs.SetInt("Vibration", 1);
        }
    }

    public void ShowLevelComplete()
    {
        StartCoroutine(ShowLevelCompletedForSeconds(3));
    }

    IEnumerator ShowLevelCompletedForSeconds(float seconds)
    {
        // The panel takes the current level's color.
        levelCompletedPanel.color = levelsColors[GetColorIndex()];


        // Stays 0 in any other mode, giving "Level 0".
        int levelIndex = 0;

        if (GameController.gameMode == GameController.GameMode.Arcade)
        {
            levelIndex = GameController.Instance.currentLevelIndex + 1;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission)
        {
            levelIndex = GameController.currentMissionIndex + 1;
        }

        levelCompletedLevelDisplay.text = "Level " + levelIndex;

        levelCompletedPanel.gameObject.SetActive(true);
        // Each call hides the panel after its own delay, so overlapping calls can hide it early.
        yield return new WaitForSeconds(seconds);
        levelCompletedPanel.gameObject.SetActive(false);
    }

    public void ShowMissionDescription()
    {
 
        missionDescriprionDisplay.gameObject.SetActive(true);
        // Reads the entry at currentMissionIndex, so missionsData must reach that index.
        missionDescriprionDisplay.text = GameController.Instance.balanceData.missionsData[GameController.currentMissionIndex].description;
    }

    public void HideMissionDescription()
    {
        missionDescriprionDisplay.gameObject.SetActive(false);
    }

    public void HideProgressBars()
    {
        progressSlider.gameObject.SetActive(false);
        backgroundSlider.gameObject.SetActive(false);
    }

    public void ShowScoreToPassDisplay()
    {
        scoreToPassDisplay.gameObject.SetActive(true);
    }

    public void HideScoreToPassDisplay()
    {
        scoreToPassDisplay.gameObject.SetActive(false);
    }

    public void ShowMissionsButton()
    {
        middleMisionButton.SetActive(true);
    }

    void UpdateLockMissionImage()
    {
        // Twelve missions are fixed here, so missionBlockImageList needs at least twelve entries.
        // A missing "Mission_i" key reads as 0 and hides that image.
        for (int i = 0; i < 12; i++)
        {
            if (PlayerPrefs.GetInt("Mission_" + i) == 1)
            {
                missionBlockImageList[i].SetActive(true);
            }
            else
            {
                missionBlockImageList[i].SetActive(false);
            }
        }
    }

    public void ShowPerfectBackground()
    {
        // Update fades this color back to white.
        camera.backgroundColor = cameraPerfectColor;
        floorRenderer.material.color = cameraPerfectColor;
    }

    private void Update()
    {
        // A factor of 0.5 halves the remaining gap each frame; e.g. from 0 toward 1 the slider
        // reads 0.5, 0.75, 0.875.
        progressSlider.value = Mathf.Lerp(progressSlider.value, progressBarValue, 0.5f);
        backgroundSlider.value = Mathf.Lerp(backgroundSlider.value, backgroundBarValue, 0.5f);

        if (isSecondChanceShowing == true && secondChanceTimer > 0)
        {
            secondChanceTimer -= Time.deltaTime;
            // The fill drains from 1 to 0 over the 10-second window.
            secondChanceTimeCircle.fillAmount = secondChanceTimer / 10;
        }
        else if(isSecondChanceShowing == true && secondChanceTimer <= 0)
        {
            HideSecondChanceUI();
        }

        // Closes 1% of the gap to white each frame. The floor starts from the camera color that
        // was just updated, so it runs slightly ahead of it.
        camera.backgroundColor = Color.Lerp(camera.backgroundColor, Color.white, 0.01f);
        floorRenderer.material.color = Color.Lerp(camera.backgroundColor, Color.white, 0.01f);
    }
}
