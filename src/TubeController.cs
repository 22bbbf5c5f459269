/*
 * Drives the cake-firing tube. While the mouse button is held in Play state, the tube spawns a
 * random cake prefab at most once per fireRate, raises its target height and zooms the camera out.
 * While no Cake collider is inside its trigger, the target sinks back toward the default height,
 * the front progress bar is synced and the camera zooms in. The position eases toward the target
 * by Lerp with speed. In Mission mode at indices 3, 8 and 11, each shot disables shooting until
 * the button is released. Shooting only starts 2 seconds after Start.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class TubeController : MonoBehaviour
{
    [Header("Controllers References")]
    [SerializeField] private CameraController cameraController;
    [SerializeField] private UIController uiController;

    [Space(10)]
    [Header("Tube Projectiles Settings")]
    [SerializeField] private Transform spawnPoint;
    /// <summary>
    /// Static, so every instance shares the one Transform found by the CakeParent tag in Start.
    /// </summary>
    public static Transform cakesParent;
    [SerializeField] private GameObject[] cakes;
    [SerializeField] private Transform container;
    /// <summary>
    /// Collects every cake spawned so ClearFiredProjectiles can deactivate them; entries are never
    /// removed.
    /// </summary>
    List<GameObject> firedProjectiles = new List<GameObject>();



    [Header("Tube Params")]
    public float speedUpward;
    public float speedDownward;
    /// <summary>
    /// Lerp factor; it is 0 until the first Fire, so the tube holds its position before the first
    /// shot.
    /// </summary>
    float speed;
    [SerializeField] Vector3 defaultPosition;
    Vector3 targetPosition;
    public float fireOffsetY;
    // fire
    public float fireRate;
    float fireRateTimer;
    public bool canShoot;
    public bool isBlocked;

    IEnumerator AllowShootingAfterStart(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        canShoot = true;
    }

    private void Start()
    {
        targetPosition = defaultPosition;
        cakesParent = GameObject.FindGameObjectWithTag("CakeParent").GetComponent<Transform>();
        StartCoroutine(AllowShootingAfterStart(2));

    }


    void Fire()
    {
        speed = speedUpward;
        // The int overload of Random.Range excludes its upper bound, so any prefab in cakes can be
        // picked.
        GameObject clone = Instantiate(cakes[Random.Range(0, cakes.Length)], spawnPoint.transform.position, Quaternion.Euler(0, -11, 0), container);
        firedProjectiles.Add(clone);

        // Restarts the cooldown that FixedUpdate counts down before the next shot.
        fireRateTimer = fireRate;

        if(GameController.gameMode == GameController.GameMode.Mission)
        {

            if(GameController.currentMissionIndex == 3 || GameController.currentMissionIndex == 8 || GameController.currentMissionIndex == 11)
            {
                canShoot = false;
            }
        }
    }

    public void ResetTubePosition()
    {
        targetPosition = defaultPosition;
        transform.localPosition = defaultPosition;
    }

    public void ClearFiredProjectiles()
    {
        for (int i = 0; i < firedProjectiles.Count; i++)
        {
            // Deactivates rather than destroys, and the list keeps the references.
            firedProjectiles[i].SetActive(false);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0) && GameController.gameMode == GameController.GameMode.Mission)
        {
            if(GameController.currentMissionIndex == 3 || GameController.currentMissionIndex == 8 || GameController.currentMissionIndex == 11)
            {
                canShoot = true;
            }
        }

    }

    void FixedUpdate()
    {
        // Fireing
        if (fireRateTimer > 0)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step length.
            fireRateTimer -= Time.deltaTime;
        }
        if (GameController.Instance.GameState == GameController.GameStatement.Play && Input.GetMouseButton(0) && canShoot) 
        {   
            if (fireRateTimer <= 0)
            {
                Fire();
            }

            // The target is set relative to the current position, so holding the button keeps
            // raising it by fireOffsetY per second.
            targetPosition.y = transform.localPosition.y + fireOffsetY * Time.deltaTime;
            cameraController.ZoomOut();
        }
        

        // Going Back to Default position
        if (isBlocked == false)
        {
            // The return runs at twice the rise rate; e.g. fireOffsetY 5 and a 0.02 s step lower
            // the target by 0.2 per step.
            if (transform.localPosition.y > defaultPosition.y)
            {
                targetPosition.y -= 2 * fireOffsetY * Time.deltaTime;
            }
            uiController.UpdateFrontProgressBar();
            cameraController.ZoomIn();
        }


        transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, speed);
    }

    private void OnTriggerStay(Collider other)
    {
        // While a cake stays inside the trigger, the downward return, bar sync and zoom-in are
        // paused.
        if (other.tag == "Cake")
            isBlocked = true;
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Cake")
            isBlocked = false;
    }
}
