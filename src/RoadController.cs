/*
 * Scrolls a road segment leftward each physics step by moving the container Rigidbody, and wraps
 * the segment to 50 units right of its linked part once it reaches x ≤ -50. In Arcade mode the
 * speed is scaled up in steps as the score nears scoreToPass. The static speed is shared by every
 * instance and by SlowDown, which drops it to 0.1; FixedUpdate then ramps it back toward
 * GameController's roadSpeed.
 */
using UnityEngine;

public class RoadController : MonoBehaviour
{
    [SerializeField] private Transform linkedPart;
    [SerializeField] private Rigidbody roadContainer;

    /// <summary>
    /// Static, so SlowDown and every road segment read and write the same value.
    /// </summary>
    public static float speed;
    private float speedScale = 1;
    Vector3 newPosition = new Vector3();

    void Start()
    {
        speed = GameController.Instance.roadSpeed;
        newPosition = roadContainer.transform.localPosition;


    }



    public void UpdateRoadSpeed()
    {
        // Outside Arcade mode speedScale is left as it was, which is 1 unless Arcade changed it.
        if(GameController.gameMode == GameController.GameMode.Arcade)
        {
            // Progress fraction from startScore to scoreToPass; e.g. start 0, target 100, score 85
            // gives 0.85, which picks 1.15.
            if((GameController.Instance.currentScore - GameController.Instance.startScore)
                / (float)(GameController.Instance.scoreToPass - GameController.Instance.startScore) > 0.9f)
            {
                speedScale = 1.25f;
            }
            else if ((GameController.Instance.currentScore - GameController.Instance.startScore)
                / (float)(GameController.Instance.scoreToPass - GameController.Instance.startScore) > 0.8f)
            {
                speedScale = 1.15f;
            }
            else if ((GameController.Instance.currentScore - GameController.Instance.startScore)
                / (float)(GameController.Instance.scoreToPass - GameController.Instance.startScore) > 0.7f)
            {
                speedScale = 1.12f;
            }
            else if ((GameController.Instance.currentScore - GameController.Instance.startScore)
                / (float)(GameController.Instance.scoreToPass - GameController.Instance.startScore) > 0.6f)
            {
                speedScale = 1.07f;
            }
            else if ((GameController.Instance.currentScore - GameController.Instance.startScore)
                / (float)(GameController.Instance.scoreToPass - GameController.Instance.startScore) > 0.5f)
            {
                speedScale = 1.03f;
            }
            else
            {
                speedScale = 1;
            }
        }
    }

    public static void SlowDown()
    {
        speed = 0.1f;
    }

    void FixedUpdate()
    {
        UpdateRoadSpeed();

        if (GameController.Instance.GameState == GameController.GameStatement.Play || GameController.Instance.GameState == GameController.GameStatement.GameOver || GameController.Instance.GameState == GameController.GameStatement.Pause)
        {
            // Placing the segment 50 units past its linked part keeps the two segments alternating
            // end to end.
            if (this.transform.localPosition.x <= -50)
            {
                newPosition = linkedPart.localPosition;
                newPosition.x += 50;
                this.transform.localPosition = newPosition;
            }

            // Each step moves along -right by speed × speedScale × 0.01; e.g. speed 10 and scale
            // 1.03 move 0.103 units.
            newPosition = roadContainer.transform.position - transform.right * speed * speedScale * 0.01f;

            roadContainer.MovePosition(newPosition);
        }
        

        // After SlowDown, a roadSpeed of 10 is regained in about (10 − 0.1) / 0.003 = 3300 steps;
        // a speed of exactly 0 never ramps. isPerfect is cleared on every step that is not
        // ramping.
        if (speed < GameController.Instance.roadSpeed && speed != 0)
        {
            speed += 0.003f;
        }
        else
        {
            GameController.Instance.isPerfect = false;
        }
    }
}
