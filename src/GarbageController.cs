/*
 * Acts as a disposal zone for cakes. A Cake or FirstCake entering its trigger is retagged Garbage,
 * and Garbage objects are deactivated on collision. In Mission mode each lost FirstCake counts
 * toward a game-over limit.
 */
using UnityEngine;

public class GarbageController : MonoBehaviour
{
    public static GarbageController _instance;
    public static GarbageController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GarbageController>();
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
    /// Only objects already retagged in OnTriggerEnter are deactivated here.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Garbage")
        {
            collision.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Cake" || other.tag == "FirstCake")
        {
            // For example, with limitedAmount 3 the third lost FirstCake ends the game, unless the
            // mission is already completed or not limited.
            if (other.tag == "FirstCake" && GameController.gameMode == GameController.GameMode.Mission)
            {
                GameController.Instance.deletedFirstCakes++;
                if (GameController.Instance.isMissionCompleted == false && GameController.Instance.balanceData.missionsData[GameController.currentMissionIndex].isLimited && GameController.Instance.deletedFirstCakes >= GameController.Instance.balanceData.missionsData[GameController.currentMissionIndex].limitedAmount)
                {
                    GameController.Instance.GameOver();
                }
            }
            // Retagging means the same object no longer matches the Cake or FirstCake test, so it
            // is counted only once.
            other.tag = "Garbage";
        }
    }

    /// <summary>
    /// Resets the count of lost FirstCakes, for example before a retry.
    /// </summary>
    public void ResetGarbageMission()
    {
        GameController.Instance.deletedFirstCakes = 0;
    }
}
