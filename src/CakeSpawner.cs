/*
 * Spawns base cakes at a spawn point and checks mission progress on the towers stacked on them.
 * FixedUpdate places a random cake prefab whenever the previous cake has moved spawnDistance away,
 * or at once when there is none. In limited missions each spawn uses up one unit of a count loaded
 * from the mission data. Every cake is kept in spawnedCakes, and MissionListener reads those
 * cakes' children to update counters on GameController and call CompleteLevel. ComboCondition and
 * PerfectCondition map the game mode, mission index and GameController.cakesInRowCounter to a yes
 * or no.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CakeSpawner : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance; being public, it can also be assigned directly, bypassing the
    /// setter's only-if-empty rule.
    /// </summary>
    public static CakeSpawner _instance;
    [SerializeField] private Transform spawnPoint;
    /// <summary>
    /// Most recent spawn; its distance from spawnPoint gates the next spawn, and null means the
    /// next FixedUpdate spawns at once.
    /// </summary>
    private GameObject previousCake;
    /// <summary>
    /// For example, with 3 a new cake appears once the previous one has moved at least 3 units from
    /// spawnPoint.
    /// </summary>
    [SerializeField] private float spawnDistance;
    private float spawnTimer;
    /// <summary>
    /// One prefab is picked uniformly at random per spawn, so the array must not be empty.
    /// </summary>
    [SerializeField] private GameObject[] cakes;
    [SerializeField] private Transform container;
    [SerializeField] private bool isLimited;
    /// <summary>
    /// When isLimited is set, this is the number of spawns left; CheckAmount decrements it.
    /// </summary>
    [SerializeField] private int amount;
    /// <summary>
    /// Holds every cake in spawn order; cleared cakes are only deactivated and stay here, so
    /// indices such as GameController.towerNumber keep pointing at the same objects.
    /// </summary>
    public List<GameObject> spawnedCakes = new List<GameObject>();
    /// <summary>
    /// Kept so a new centered hit can stop the running 3-second timer and start a fresh one.
    /// </summary>
    public Coroutine coroutinePerfectText;
    /// <summary>
    /// Lazily finds the scene instance on first read; the setter only fills an empty cache.
    /// </summary>
    public static CakeSpawner Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CakeSpawner>();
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

    void Start()
    {
        // In Mission mode the mission data overrides the inspector values for the limit; other
        // modes keep the serialized ones.
        if (GameController.gameMode == GameController.GameMode.Mission)
        {
            isLimited = GameController.Instance.balanceData.missionsData[GameController.currentMissionIndex].isLimited;
            amount = GameController.Instance.balanceData.missionsData[GameController.currentMissionIndex].limitedAmount;
        }
    }

    void FixedUpdate()
    {
        // No cakes spawn while the game is in the Menu state.
        if (GameController.Instance.GameState != GameController.GameStatement.Menu)
        {
            if (previousCake != null)
            {
                // Because && short-circuits, CheckAmount only uses up a unit of the limit when the
                // distance test has already passed.
                if (Vector3.Distance(previousCake.transform.position, spawnPoint.position) >= spawnDistance && CheckAmount())
                {
                    // Every cake gets the same fixed -11 degree yaw.
                    Quaternion rotation = Quaternion.Euler(0, -11, 0);
                    previousCake = Instantiate(cakes[Random.Range(0, cakes.Length)], spawnPoint.position, rotation, container);
                    // The random 0 to 999 suffix does not make names unique.
                    previousCake.transform.name = "FirstCake_key(" + Random.Range(0, 1000) + ")";
                    previousCake.transform.localScale = new Vector3(2.1f, 2.1f, 2.1f);
                    spawnedCakes.Add(previousCake);
                    // The FirstCake tag is what GarbageController counts when a base cake is lost.
                    previousCake.tag = "FirstCake";
                }
            }
            else
            {
                // No previous cake, at start or after ClearSpawnedCakes, so a cake spawns right
                // away if the limit allows.
                if (CheckAmount())
                {
                    Quaternion rotation = Quaternion.Euler(0, -11, 0);
                    previousCake = Instantiate(cakes[Random.Range(0, cakes.Length)], spawnPoint.position, rotation, container);
                    previousCake.transform.name = "FirstCake_key(" + Random.Range(0, 1000) + ")";
                    previousCake.transform.localScale = new Vector3(2.1f, 2.1f, 2.1f);
                    spawnedCakes.Add(previousCake);
                    previousCake.tag = "FirstCake";
                }
            }
        }
    }

    /// <summary>
    /// Has a side effect: a true result in limited mode uses up one spawn. With amount 2 it returns
    /// true, true, then false on every call until ResetMissionSecondChance reloads it.
    /// </summary>
    bool CheckAmount()
    {
        if (isLimited)
        {
            if (amount > 0)
            {
                amount--;
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Reloads only the remaining count from the mission data; isLimited is left as it is.
    /// </summary>
    public void ResetMissionSecondChance()
    {
        amount = GameController.Instance.balanceData.missionsData[GameController.currentMissionIndex].limitedAmount;
    }

    /// <summary>
    /// Deactivates rather than destroys, and keeps the list entries.
    /// </summary>
    public void ClearSpawnedCakes()
    {
        for (int i = 0; i < spawnedCakes.Count; i++)
        {
            spawnedCakes[i].SetActive(false);
        }
        previousCake = null;
    }

    /// <summary>
    /// ContextMenu lets this be run from the Inspector.
    /// </summary>
    [ContextMenu("Call :: Check Completed Mission Condition")]
    public void MissionListener()
    {
        if (GameController.currentMissionIndex == 0 || GameController.currentMissionIndex == 5 || GameController.currentMissionIndex == 10)
        {
            // Missions 0, 5 and 10: a tower qualifies when its child count is greater than the
            // mission height. With height 5, the test i >= 5 is first met at i = 5, so six
            // children are needed. The scan starts at towerNumber, so towers already counted are
            // skipped. The break stops counting the same tower twice.
            for (int j = GameController.Instance.towerNumber; j < CakeSpawner.Instance.spawnedCakes.Count; j++)
            {
                for (int i = 0; i < CakeSpawner.Instance.spawnedCakes[j].transform.childCount; i++)
                {
                    if (i >= GameController.Instance.balanceData.missionsData[GameController.currentMissionIndex].height)
                    {
                        GameController.Instance.towersTallerThanFiveCounter++;
                        // Moves the scan start past this tower for later calls.
                        GameController.Instance.towerNumber = j + 1;
                        Debug.Log(GameController.Instance.towersTallerThanFiveCounter + "+ One tower");
                        UIController.Instance.UpdatePerfectHit(GameController.Instance.towersTallerThanFiveCounter);
                        // The level ends once the number of qualifying towers reaches the
                        // mission's limitedAmount.
                        if (GameController.Instance.towersTallerThanFiveCounter >= GameController.Instance.balanceData.missionsData[GameController.currentMissionIndex].limitedAmount)
                        {
                            Debug.Log("Level Passed");
                            GameController.Instance.CompleteLevel();
                        }
                        break;

                    }
                }

            }
        }
        else if (GameController.currentMissionIndex == 1 || GameController.currentMissionIndex == 6)
        {
            // Missions 1 and 6 scan from index 0 each call. A single tower taller than the height
            // completes the level. The break leaves only the child loop, so the outer loop goes on
            // to the next tower.
            for (int j = 0; j < CakeSpawner.Instance.spawnedCakes.Count; j++)
            {
                for (int i = 0; i < CakeSpawner.Instance.spawnedCakes[j].transform.childCount; i++)
                {
                    if (i >= GameController.Instance.balanceData.missionsData[GameController.currentMissionIndex].height)
                    {
                        GameController.Instance.towerTallerThenN = true;
                        Debug.Log(GameController.Instance.towerTallerThenN + " One tower higher then " + GameController.Instance.balanceData.missionsData[GameController.currentMissionIndex].height);
                        Debug.Log("Level Passed");
                        GameController.Instance.CompleteLevel();
                        break;
                    }
                }
            }

        }
        else if (GameController.currentMissionIndex == 3 || GameController.currentMissionIndex == 8 || GameController.currentMissionIndex == 11)
        {
            // Missions 3, 8 and 11: a tower counts when its second child sits within 0.01 of its
            // parent's origin on both x and z.
            for (int j = GameController.Instance.towerNumber; j < CakeSpawner.Instance.spawnedCakes.Count; j++)
            {
                if (CakeSpawner.Instance.spawnedCakes[j].transform.childCount >= 2)
                {
                    Debug.Log(spawnedCakes[j].transform.GetChild(1).localPosition + spawnedCakes[j].transform.GetChild(1).name);
                    if (CakeSpawner.Instance.spawnedCakes[j].transform.GetChild(1).localPosition.x < 0.01f)
                    {
                        if (CakeSpawner.Instance.spawnedCakes[j].transform.GetChild(1).localPosition.x > -0.01f)
                        {
                            if (CakeSpawner.Instance.spawnedCakes[j].transform.GetChild(1).localPosition.z < 0.01f)
                            {
                                if (CakeSpawner.Instance.spawnedCakes[j].transform.GetChild(1).localPosition.z > -0.01f)
                                {
                                    // A centered hit increments the count, shows it, restarts the
                                    // timer that clears the perfect text, and moves towerNumber
                                    // past this tower.
                                    GameController.Instance.placedInTheCenter++;
                                    if (coroutinePerfectText != null)
                                    {
                                        StopCoroutine(coroutinePerfectText);
                                    }
                                    coroutinePerfectText = StartCoroutine(PerfectTextManage());
                                    UIController.Instance.UpdatePerfectHit(GameController.Instance.placedInTheCenter);
                                    GameController.Instance.towerNumber = j + 1;
                                    // Completion compares against the mission's cakes value, not
                                    // limitedAmount.
                                    if (GameController.Instance.placedInTheCenter >= GameController.Instance.balanceData.missionsData[GameController.currentMissionIndex].cakes)
                                    {
                                        GameController.Instance.CompleteLevel();
                                        Debug.Log("Level Passed");
                                        break;
                                    }
                                    // Skips the ClearPerfect below, which only off-center towers
                                    // reach.
                                    continue;
                                }
                            }
                        }
                    }
                    // An off-center tower clears the perfect text and does not advance
                    // towerNumber, so it is checked again on the next call.
                    UIController.Instance.ClearPerfect();
                }
            }
        }
    }

    /// <summary>
    /// Clears the perfect text after 3 seconds unless the run is stopped and restarted by another
    /// centered hit.
    /// </summary>
    IEnumerator PerfectTextManage()
    {
        yield return new WaitForSeconds(3f);
        UIController.Instance.ClearPerfect();
    }

    /// <summary>
    /// Uses equality, so the result is true only on the call where the counter exactly equals the
    /// target. Arcade and missions 2, 4 and 9 need 5, and mission 7 needs 4. Mission 6 at 5 calls
    /// ActivateCombo itself and returns false. Every other case returns false.
    /// </summary>
    public bool ComboCondition()
    {
        if (GameController.gameMode == GameController.GameMode.Arcade && GameController.Instance.cakesInRowCounter == 5)
        {
            return true;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 0)
        {
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 1)
        {
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 2 && GameController.Instance.cakesInRowCounter == 5)
        {
            return true;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 3)
        {
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 4 && GameController.Instance.cakesInRowCounter == 5)
        {
            return true;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 5)
        {
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 6 && GameController.Instance.cakesInRowCounter == 5)
        {
            GameController.Instance.ActivateCombo();
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 7 && GameController.Instance.cakesInRowCounter == 4)
        {
            return true;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 8)
        {
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 9 && GameController.Instance.cakesInRowCounter == 5)
        {
            return true;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 10)
        {
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 11)
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// Same table as ComboCondition but with &gt;=, so it stays true once the target is reached.
    /// Mission 6 shows a perfect hit count of 1 and returns false.
    /// </summary>
    public bool PerfectCondition()
    {
        if (GameController.gameMode == GameController.GameMode.Arcade && GameController.Instance.cakesInRowCounter >= 5)
        {
            return true;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 0)
        {
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 1)
        {
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 2 && GameController.Instance.cakesInRowCounter >= 5)
        {
            return true;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 3)
        {
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 4 && GameController.Instance.cakesInRowCounter >= 5)
        {
            return true;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 5)
        {
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 6 && GameController.Instance.cakesInRowCounter >= 5)
        {
            UIController.Instance.UpdatePerfectHit(1);
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 7 && GameController.Instance.cakesInRowCounter >= 4)
        {
            return true;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 8)
        {
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 9 && GameController.Instance.cakesInRowCounter >= 5)
        {
            return true;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 10)
        {
            return false;
        }
        else if (GameController.gameMode == GameController.GameMode.Mission && GameController.currentMissionIndex == 11)
        {
            return false;
        }
        return false;
    }
}
