/*
 * Builds a playable scene out of plain objects, steps it frame by frame, and renders its visible
 * state as text. Open reads the balance JSON and registers Build, which creates every object and
 * fills the private inspector fields of the controllers through reflection. RunFrames hands
 * Physics to the host as each frame's step. Physics lands fired cakes on the road cake under the
 * tube, drives the tube's trigger, and sends road cakes into the triggers they pass. Screen reads
 * the UI objects kept in static fields. Build clears the shared caches, so the scene can be built
 * again.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part, as Unity would do it: builds the one scene with its inspector references set,
/// runs a plain physics step each frame, and tells what the screen shows.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Largest x distance, in world units, between a point and a road cake for that cake to count
    /// as under it; TowerUnder uses it for both the fired cakes and the tube.
    /// </summary>
    const float TubeReach = 0.5f;

    /// <summary>
    /// Kept from Open so that each run of Build can hand it to the new GameController.
    /// </summary>
    static BalanceData balanceData;

    public static GameController Game;
    public static UIController UI;
    public static Button MissionsButton;
    public static Button ContinueButton;
    public static Button VibrationButton;
    public static Button[] MissionButtons;

    static TubeController tube;
    static Collider touching;
    static Transform tubeSpawnPoint;
    static Transform firedCakes;
    static Transform roadTransform;
    static GameObject garbage;
    static GameObject[] triggers;
    /// <summary>
    /// Each road cake's x from the previous frame, so Physics can tell when a cake has crossed a
    /// trigger's x.
    /// </summary>
    static Dictionary<GameObject, float> lastRoadCakeX = new Dictionary<GameObject, float>();
    /// <summary>
    /// Fired cakes already seen once; a cake in this set has had its one falling frame and is
    /// handled on later frames.
    /// </summary>
    static HashSet<Transform> falling = new HashSet<Transform>();

    static Text tapToPlay, buildText, perfectText, scoreToPass, missionDescription;
    static Text currentLevel, nextLevel, levelCompletedText;
    static Image timeCircle, levelCompletedPanel;
    static GameObject secondChancePanel, vibrationOn;
    static Transform scoreColumn;

    /// <summary>
    /// Reads the balance asset, registers the scene and opens it.
    /// </summary>
    public static void Open(string balanceDataPath)
    {
        // IncludeFields is needed because System.Text.Json skips public fields by default, and
        // BalanceData is read through its fields.
        balanceData = JsonSerializer.Deserialize<BalanceData>(File.ReadAllText(balanceDataPath), new JsonSerializerOptions { IncludeFields = true });
        // Build is registered before scene 0 is loaded, so the load has Build to run.
        SceneManager.Register(Build);
        SceneManager.LoadScene(0);
    }

    public static void RunFrames(int count)
    {
        // Physics is passed as the step the host runs each frame.
        Host.RunFrames(count, Physics);
    }

    static void Build()
    {
        // These statics outlive a scene load, so Build empties them; otherwise they would keep
        // keys and colliders from objects of the earlier build.
        lastRoadCakeX.Clear();
        falling.Clear();
        touching = null;

        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        Camera camera = cameraObject.AddComponent<Camera>();
        cameraObject.transform.localPosition = new Vector3(0, 5, -10);
        CameraController cameraController = cameraObject.AddComponent<CameraController>();
        // The camera starts at its zoomed-in position; the zoomed-out position is further back and
        // higher.
        Set(cameraController, "zoomInPosition", new Vector3(0, 5, -10));
        Set(cameraController, "zoomOutPosition", new Vector3(0, 8, -16));
        Renderer floor = new GameObject("Floor").AddComponent<Renderer>();

        // Prefabs are assets: kept under an inactive holder, so only their copies run.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject roadCake = Child("RoadCake", prefabs);
        roadCake.AddComponent<Collider>();
        // The Model child means a road cake starts with one child, which is why Top falls back to
        // the road cake itself and Screen subtracts one when counting landed cakes.
        Child("Model", roadCake);
        GameObject firedCake = Child("Cake", prefabs);
        // Physics only treats children of CakeParent tagged "Cake" as fired cakes.
        firedCake.tag = "Cake";
        firedCake.AddComponent<Collider>();
        firedCake.AddComponent<CakeLanding>();
        // The score line prefab is handed to the UI as scoreDisplayOrigin in BuildUI.
        Text scoreLine = Child("ScoreLine", prefabs).AddComponent<Text>();

        GameObject road = new GameObject("Road");
        roadTransform = road.transform;
        Rigidbody roadBody = road.AddComponent<Rigidbody>();
        RoadController firstPart = Child("RoadPart1", road).AddComponent<RoadController>();
        RoadController secondPart = Child("RoadPart2", road).AddComponent<RoadController>();
        // The two road parts sit 50 units apart, each holding the other as linkedPart and sharing
        // the road's Rigidbody as container.
        secondPart.transform.localPosition = new Vector3(50, 0, 0);
        Set(firstPart, "linkedPart", secondPart.transform);
        Set(firstPart, "roadContainer", roadBody);
        Set(secondPart, "linkedPart", firstPart.transform);
        Set(secondPart, "roadContainer", roadBody);

        CakeSpawner spawner = new GameObject("CakeSpawner").AddComponent<CakeSpawner>();
        GameObject roadSpawnPoint = new GameObject("RoadSpawnPoint");
        // Road cakes are spawned at x 3, spaced 1.5 apart, under the road, so they move with it.
        roadSpawnPoint.transform.localPosition = new Vector3(3, 0, 0);
        Set(spawner, "spawnPoint", roadSpawnPoint.transform);
        Set(spawner, "spawnDistance", 1.5f);
        Set(spawner, "cakes", new[] { roadCake });
        Set(spawner, "container", road.transform);

        GameObject cakeParent = new GameObject("CakeParent");
        cakeParent.tag = "CakeParent";
        // Physics scans this transform's children every frame for fired cakes.
        firedCakes = cakeParent.transform;

        GameObject gameObject = new GameObject("GameController");
        Game = gameObject.AddComponent<GameController>();
        DataManager dataManager = gameObject.AddComponent<DataManager>();
        UI = new GameObject("UI").AddComponent<UIController>();

        tube = new GameObject("Tube").AddComponent<TubeController>();
        // The tube's spawn point is its child, and its x is what Physics checks for a tower under
        // the tube.
        tubeSpawnPoint = Child("TubeSpawnPoint", tube.gameObject).transform;
        Set(tube, "cameraController", cameraController);
        Set(tube, "uiController", UI);
        Set(tube, "spawnPoint", tubeSpawnPoint);
        Set(tube, "cakes", new[] { firedCake });
        Set(tube, "container", firedCakes);
        Set(tube, "defaultPosition", new Vector3(0, 2, 0));
        // The start position matches defaultPosition, at a height of 2.
        tube.transform.localPosition = new Vector3(0, 2, 0);
        tube.speedUpward = 0.5f;
        tube.speedDownward = 0.1f;
        tube.fireOffsetY = 1;
        tube.fireRate = 0.1f;

        garbage = Trigger<GarbageController>("Garbage", -3).gameObject;
        // Triggers sit on the x axis at -0.75, -1.5 and -3, and road cakes reach them by moving
        // toward lower x; the garbage zone is also in this list, but Physics sends cakes into it
        // through IntoGarbage.
        triggers = new[] { Trigger<EmtyCakesCollision>("EmptyCakesArea", -0.75f).gameObject, Trigger<ScoreClearArea>("ScoreClearArea", -1.5f).gameObject, garbage };

        Game.balanceData = balanceData;
        Game.uiController = UI;
        // Public fields are set directly; the private dataManager and tubeController go through
        // Set.
        Game.roadSpeed = 1;
        Set(Game, "dataManager", dataManager);
        Set(Game, "tubeController", tube);

        BuildUI(camera, floor, scoreLine);
    }

    static void BuildUI(Camera camera, Renderer floor, Text scoreLine)
    {
        GameObject canvas = new GameObject("Canvas");
        new GameObject("EventSystem").AddComponent<EventSystem>();
        tapToPlay = Ui<Text>("TapToPlay", canvas);
        tapToPlay.text = "Tap to play";
        MissionsButton = Ui<Button>("MissionsButton", canvas);
        MissionsButton.onClick.AddListener(UI.ShowMissionsUI);
        GameObject column = Child("ScoreColumn", canvas);
        // The score column starts hidden; Screen only lists it while it is active.
        column.SetActive(false);
        scoreColumn = column.transform;

        GameObject missionsPanel = Child("MissionsPanel", canvas);
        missionsPanel.SetActive(false);
        // Twelve buttons, matching the 0 to 11 range that Program's "click mission N" accepts.
        MissionButtons = new Button[12];
        for (int i = 0; i < 12; i++)
        {
            // A for loop shares one i across iterations, so without this copy every listener would
            // call ChooseMission(12).
            int index = i;
            MissionButtons[i] = Ui<Button>("Mission_" + i, missionsPanel);
            MissionButtons[i].onClick.AddListener(() => Game.ChooseMission(index));
            // Each button gets a Block image, and its game object goes into the UI's
            // missionBlockImageList in button order.
            UI.missionBlockImageList.Add(Ui<Image>("Block", MissionButtons[i].gameObject).gameObject);
        }

        secondChancePanel = Ui<Image>("SecondChance", canvas).gameObject;
        secondChancePanel.SetActive(false);
        // The time circle and the continue button are children of the second chance panel, so they
        // hide and show with it.
        timeCircle = Ui<Image>("TimeCircle", secondChancePanel);
        ContinueButton = Ui<Button>("ContinueButton", secondChancePanel);
        ContinueButton.onClick.AddListener(UI.ContinueBtn);

        buildText = Ui<Text>("BuildText", canvas);
        buildText.text = "BUILD!";
        buildText.gameObject.SetActive(false);
        perfectText = Ui<Text>("PerfectText", canvas);
        // The Animation component is added before the text is hidden.
        perfectText.gameObject.AddComponent<Animation>();
        perfectText.gameObject.SetActive(false);
        scoreToPass = Ui<Text>("ScoreToPass", canvas);
        missionDescription = Ui<Text>("MissionDescription", canvas);
        missionDescription.gameObject.SetActive(false);
        // The level numbers sit on the progress bar, and hide with it in a mission.
        Slider progressBar = Ui<Slider>("ProgressBar", canvas);
        currentLevel = Ui<Text>("CurrentLevel", progressBar.gameObject);
        nextLevel = Ui<Text>("NextLevel", progressBar.gameObject);
        levelCompletedPanel = Ui<Image>("LevelCompleted", canvas);
        levelCompletedText = Ui<Text>("LevelCompletedText", levelCompletedPanel.gameObject);
        levelCompletedPanel.gameObject.SetActive(false);

        VibrationButton = Ui<Button>("VibrationButton", canvas);
        VibrationButton.onClick.AddListener(UI.ChangeVibrationState);
        // Screen reports vibration as on exactly when this image is active.
        vibrationOn = Ui<Image>("On", VibrationButton.gameObject).gameObject;
        GameObject vibrationOff = Ui<Image>("Off", VibrationButton.gameObject).gameObject;

        Set(UI, "camera", camera);
        Set(UI, "floorRenderer", floor);
        Set(UI, "menuItems", new[] { tapToPlay.gameObject, MissionsButton.gameObject });
        Set(UI, "inGameItems", new[] { column });
        Set(UI, "missionsItems", new[] { missionsPanel });
        Set(UI, "secondChanceItems", new[] { secondChancePanel });
        Set(UI, "missionsButton", MissionsButton.gameObject);
        // missionsButton and middleMisionButton both get the same game object.
        Set(UI, "middleMisionButton", MissionsButton.gameObject);
        Set(UI, "tapToPlayDisplay", tapToPlay);
        Set(UI, "buildText", buildText);
        Set(UI, "cameraPerfectColor", new Color(1, 0.8f, 0.3f));
        Set(UI, "perfectColor", Colors(6));
        Set(UI, "perfectDisplay", perfectText);
        Set(UI, "scoreColors", Colors(4));
        Set(UI, "scoreDisplayOrigin", scoreLine);
        Set(UI, "container", column.transform);
        // The score column's start position is 200 units below its container's origin.
        Set(UI, "startPosition", new Vector3(0, -200, 0));
        Set(UI, "levelsColors", Colors(5));
        Set(UI, "currentLevelBackgroundImage", Ui<Image>("CurrentLevelBackground", canvas));
        Set(UI, "nextLevelBackgroundImage", Ui<Image>("NextLevelBackground", canvas));
        Set(UI, "fillProgressImage", Ui<Image>("FillProgress", canvas));
        Set(UI, "currentLevelDisplay", currentLevel);
        Set(UI, "nextLevelDisplay", nextLevel);
        Set(UI, "progressSlider", progressBar);
        Set(UI, "backgroundSlider", Ui<Slider>("BackgroundBar", canvas));
        Set(UI, "scoreToPassDisplay", scoreToPass);
        Set(UI, "scoreToPassAnimation", scoreToPass.gameObject.AddComponent<Animation>());
        Set(UI, "missionDescriprionDisplay", missionDescription);
        Set(UI, "secondChanceTimeCircle", timeCircle);
        Set(UI, "levelCompletedPanel", levelCompletedPanel);
        Set(UI, "levelCompletedLevelDisplay", levelCompletedText);
        // The vibration state images are ordered with the "on" image first and the "off" image
        // second.
        Set(UI, "vibrationStateImages", new[] { vibrationOn, vibrationOff });
    }

    /// <summary>
    /// Plain physics: a fired cake lands on the road cake under the tube, keeping its x offset, or
    /// falls into the garbage zone; a road cake whose x passes a trigger's x enters that trigger.
    /// </summary>
    static void Physics()
    {
        // The children are copied first, so moving or removing a cake while it is handled cannot
        // shift the indices of the loop.
        List<Transform> fired = new List<Transform>();
        for (int i = 0; i < firedCakes.childCount; i++)
        {
            fired.Add(firedCakes.GetChild(i));
        }
        foreach (Transform cake in fired)
        {
            // A fired cake falls for one frame, then lands or misses.
            if (!cake.gameObject.activeInHierarchy || cake.tag != "Cake" || falling.Add(cake))
            {
                continue;
            }
            Transform tower = TowerUnder(cake.position.x);
            if (tower == null)
            {
                // With no road cake within TubeReach of its x, the cake has missed and goes to the
                // garbage zone.
                IntoGarbage(cake.gameObject);
                continue;
            }
            Transform top = Top(tower);
            // The cake is placed one unit above the top of the tower, at the tower's z, keeping
            // its own x. For example, a cake at x 0.2 over a tower at x 0 stays 0.2 off centre.
            cake.position = new Vector3(cake.position.x, top.position.y + 1, tower.position.z);
            // The collision names the top object, which is either the last landed cake or the road
            // cake itself.
            cake.gameObject.SendMessage("OnCollisionEnter", new Collision(top.gameObject));
        }

        // The tube's trigger touches the top cake of the tower under it, and holds the tube up.
        Transform under = TowerUnder(tubeSpawnPoint.position.x);
        // When there is no tower, underTop is null and equals under. When the tower has no landed
        // cake, Top returns the tower itself. In both cases the else branch runs.
        Transform underTop = under == null ? null : Top(under);
        if (underTop != under)
        {
            // The stay message is sent every frame for as long as a landed cake sits under the
            // tube.
            touching = underTop.GetComponent<Collider>();
            tube.gameObject.SendMessage("OnTriggerStay", touching);
        }
        else if (touching != null)
        {
            // The exit message is sent once, and clearing touching stops it from repeating on
            // later frames.
            tube.gameObject.SendMessage("OnTriggerExit", touching);
            touching = null;
        }

        // The loop runs over a copy, so it stays valid if handling a cake changes the spawned
        // list.
        foreach (GameObject roadCake in CakeSpawner.Instance.spawnedCakes.ToArray())
        {
            float x = roadCake.transform.position.x;
            float lastX;
            // A cake has no earlier x on its first frame, so it is only recorded and cannot enter
            // a trigger until the next frame.
            if (roadCake.activeInHierarchy && lastRoadCakeX.TryGetValue(roadCake, out lastX))
            {
                foreach (GameObject trigger in triggers)
                {
                    float triggerX = trigger.transform.position.x;
                    // A trigger is entered only when the cake moves from right of its x to at or
                    // left of it. For example, going from -0.7 to -0.8 crosses the trigger at
                    // -0.75.
                    if (lastX <= triggerX || x > triggerX)
                    {
                        continue;
                    }
                    if (trigger == garbage)
                    {
                        IntoGarbage(roadCake);
                    }
                    else
                    {
                        trigger.SendMessage("OnTriggerEnter", roadCake.GetComponent<Collider>());
                    }
                }
            }
            // The x is stored for inactive cakes too, so a cake that becomes active again compares
            // against its latest position.
            lastRoadCakeX[roadCake] = x;
        }
    }

    /// <summary>
    /// A cake falls into the garbage zone's trigger, then onto its floor, which removes it.
    /// </summary>
    static void IntoGarbage(GameObject cake)
    {
        // The trigger message comes before the collision, matching the order in which a falling
        // cake meets the zone and then its floor.
        garbage.SendMessage("OnTriggerEnter", cake.GetComponent<Collider>());
        garbage.SendMessage("OnCollisionEnter", new Collision(cake));
    }

    /// <summary>
    /// The nearest road cake within the tube's reach of x, or null.
    /// </summary>
    static Transform TowerUnder(float x)
    {
        Transform tower = null;
        // Only active road cakes tagged "FirstCake" are considered.
        foreach (GameObject roadCake in CakeSpawner.Instance.spawnedCakes)
        {
            float distance = System.Math.Abs(roadCake.transform.position.x - x);
            // The strict less-than keeps the earlier of two equally near cakes. For x 0, cakes at
            // 0.3 and -0.2 both qualify, and the one at -0.2 wins.
            if (roadCake.activeInHierarchy && roadCake.tag == "FirstCake" && distance <= TubeReach
                && (tower == null || distance < System.Math.Abs(tower.position.x - x)))
            {
                tower = roadCake.transform;
            }
        }
        return tower;
    }

    /// <summary>
    /// The tower's top fired cake, or the road cake itself when none has landed.
    /// </summary>
    static Transform Top(Transform tower)
    {
        // The last child is the most recently added one; on a road cake with nothing landed, that
        // child is Model.
        Transform top = tower.GetChild(tower.childCount - 1);
        // Only landed cakes carry a CakeLanding component, so any other last child means the road
        // cake itself is the top.
        return top.GetComponent<CakeLanding>() == null ? tower : top;
    }

    /// <summary>
    /// What the screen shows, a line per visible part.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        // The first line always shows the game state, then either the mission index or "level
        // mode".
        screen.AppendLine("state: " + Game.GameState + (GameController.gameMode == GameController.GameMode.Mission ? ", mission " + GameController.currentMissionIndex : ", level mode"));
        Line(screen, "level", currentLevel.gameObject, currentLevel.text + " -> " + nextLevel.text);
        Line(screen, "score text", scoreToPass.gameObject, scoreToPass.text);
        Line(screen, "mission", missionDescription.gameObject, missionDescription.text);
        Line(screen, "", tapToPlay.gameObject, tapToPlay.text);
        Line(screen, "missions list", MissionButtons[0].transform.parent.gameObject, "open");
        List<string> column = new List<string>();
        // The column's children are read from last to first, so the newest score line comes first.
        for (int i = scoreColumn.childCount - 1; i >= 0; i--)
        {
            column.Add(scoreColumn.GetChild(i).GetComponent<Text>().text.Trim());
        }
        Line(screen, "score column", scoreColumn.gameObject, string.Join(" | ", column));
        Line(screen, "perfect", perfectText.gameObject, perfectText.text);
        Line(screen, "", buildText.gameObject, buildText.text);
        // The circle's fill is scaled by ten to give seconds, so a fill of 0.45 shows "4.5 s".
        Line(screen, "second chance", secondChancePanel, (timeCircle.fillAmount * 10).ToString("0.0") + " s, click continue");
        Line(screen, "level complete", levelCompletedPanel.gameObject, levelCompletedText.text);
        screen.AppendLine("vibration: " + (vibrationOn.activeSelf ? "on" : "off"));
        List<string> road = new List<string>();
        foreach (GameObject roadCake in CakeSpawner.Instance.spawnedCakes)
        {
            if (roadCake.activeInHierarchy)
            {
                // Each cake is shown by its x to two decimals and its child count minus the Model
                // child.
                road.Add(roadCake.transform.position.x.ToString("0.00") + " (" + (roadCake.transform.childCount - 1) + ")");
            }
        }
        screen.AppendLine("tube at x 0, height " + tube.transform.position.y.ToString("0.00"));
        screen.Append("road cakes at x (cakes on them): " + string.Join(", ", road));
        return screen.ToString();
    }

    static void Line(StringBuilder screen, string label, GameObject shown, string text)
    {
        // Active in hierarchy means this object and all its parents are active, so a part hidden
        // with its panel is left out.
        if (shown.activeInHierarchy)
        {
            // An empty label prints the text alone.
            screen.AppendLine(label == "" ? text : label + ": " + text);
        }
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // Parenting a new object under an inactive one makes it inactive in the hierarchy as well.
        child.transform.SetParent(parent.transform);
        return child;
    }

    static T Ui<T>(string name, GameObject parent) where T : Component, new()
    {
        return Child(name, parent).AddComponent<T>();
    }

    static T Trigger<T>(string name, float x) where T : Component, new()
    {
        T trigger = new GameObject(name).AddComponent<T>();
        // Triggers get no parent, so their local position is their world x.
        trigger.transform.localPosition = new Vector3(x, 0, 0);
        return trigger;
    }

    static Color[] Colors(int count)
    {
        Color[] colors = new Color[count];
        for (int i = 0; i < count; i++)
        {
            // Red falls from 1 and blue rises from 0 in steps of 1/count, with green fixed at 0.5.
            // For count 4, the first colour is (1, 0.5, 0) and the last is (0.25, 0.5, 0.75).
            colors[i] = new Color(1f - i / (float)count, 0.5f, i / (float)count);
        }
        return colors;
    }

    /// <summary>
    /// Sets a serialized field, as Unity's scene loading does.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // GetField returns null for a name that is not found on the target's runtime type, so a
        // misspelt field name makes this line throw.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
