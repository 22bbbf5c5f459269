/*
 * A trigger zone that, when a collider tagged FirstCake enters, clears the score stack and build
 * text and resets the perfect flag.
 */
using UnityEngine;

public class ScoreClearArea : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag== "FirstCake")
        {
            GameController.Instance.uiController.ClearScore();
            GameController.Instance.uiController.DisableBuildText();
            GameController.Instance.isPerfect = false;
        }
    }
}
