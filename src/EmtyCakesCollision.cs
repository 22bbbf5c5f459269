/*
 * When an object tagged FirstCake enters this trigger, its child count is checked. If it is low
 * enough, a perfect clear is reported to UIController. The allowed count depends on the game mode
 * and the mission index.
 */
using UnityEngine;

public class EmtyCakesCollision : MonoBehaviour
{
    void OnTriggerEnter(UnityEngine.Collider other)
    {
        if (other.gameObject.tag == "FirstCake" && GameController.gameMode == GameController.GameMode.Mission)
        {
                
             // Missions 3, 8 and 11 allow at most 1 child, mission 7 at most 4, and every other
             // mission at most 5.
             if (other.transform.childCount <= 1 && (GameController.currentMissionIndex == 3 || GameController.currentMissionIndex == 8 || GameController.currentMissionIndex == 11))
            {
                UIController.Instance.ClearPerfect();
            }
            else if (other.transform.childCount <= 5 && GameController.currentMissionIndex != 3 && GameController.currentMissionIndex != 8 && GameController.currentMissionIndex != 11 && GameController.currentMissionIndex != 7)
            {
                UIController.Instance.ClearPerfect();
            }
            else if (other.transform.childCount <= 4 && GameController.currentMissionIndex == 7)
            {
                UIController.Instance.ClearPerfect();
            }

        }
        else if (other.gameObject.tag == "FirstCake" && GameController.gameMode == GameController.GameMode.Arcade)
        {
            if (other.transform.childCount <= 5)
            {
                UIController.Instance.ClearPerfect();
                // Only Arcade mode also resets the combo on a perfect clear.
                GameController.Instance.ResetCombo();
            }
        }
    }

}
