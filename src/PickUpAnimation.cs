/*
 * Animates picked-up objects in two phases. Each object is reparented to the main camera, eased to
 * a point near the screen centre and held there, then eased toward a UI target and destroyed. Move
 * starts one coroutine per object and records it in a list, which OnDisable uses to destroy
 * whatever is still in flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PickUpAnimation : MonoBehaviour
{
    Transform _ui;
    Transform _lastMoved;
    List<Transform> _moving = new List<Transform>();
    [SerializeField]
    private Vector3 _endScale;
    [SerializeField]
    private Vector3 _centreScale;
    [SerializeField]
    private float _delayInCentre = 0.5f;
    [SerializeField]
    private float _moveToCentreSpeed = 10;
    [SerializeField]
    private float _moveToUISpeed = 5;
    [SerializeField]
    private float _scaleToCentreSpeed = 4;
    [SerializeField]
    private float _scaleToUISpeed = 5;


    Camera _camera;

    void Awake()
    {
        _camera = Camera.main;
        _ui = transform;
    }

    public void Move(Transform trans, Transform target)
    {
        // The target is a shared field, so a new Move retargets every object that is still moving.
        _ui = target;
        _lastMoved = trans;
        _moving.Add(trans);
        StartCoroutine(MoveCorutine(trans));
    }

    IEnumerator MoveCorutine(Transform trans)
    {

        // The centre point is the screen's horizontal middle at 62.5% of its height (Screen.height
        // / 1.6), one unit in front of the camera, taken in camera-local space to match the
        // reparented object.
        Vector3 centrePosition = _camera.transform.InverseTransformPoint(_camera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 1.6f, 1)));
        trans.SetParent(_camera.transform);
        Vector3 startScale = trans.localScale;
        if (trans != null)
        {
            while (Vector3.Distance(trans.localPosition, centrePosition) > 0.01f)
            {
                // Lerp by speed times deltaTime closes a fixed share of the gap each frame: 10 at
                // 60 fps is about 17%, so motion slows near the end and the 0.01 threshold stops
                // the loop.
                trans.localPosition = Vector3.Lerp(trans.localPosition, centrePosition, _moveToCentreSpeed * Time.deltaTime);
                trans.localScale = Vector3.Lerp(trans.localScale, _centreScale, _scaleToCentreSpeed * 2 * Time.deltaTime);
                trans.rotation = Quaternion.Lerp(trans.rotation, _ui.rotation, 8 * Time.deltaTime);
                yield return null;
            }
            yield return new WaitForSeconds(_delayInCentre);
            // The second phase works in world positions and stops within 0.3 units of the target,
            // after which the object is destroyed.
            while (Vector3.Distance(trans.position, _ui.position) > 0.3f)
            {
                trans.position = Vector3.Lerp(trans.position, _ui.position, _moveToUISpeed * Time.deltaTime);
                trans.localScale = Vector3.Lerp(trans.localScale, _endScale, _scaleToUISpeed * Time.deltaTime);
                yield return null;
            }
            Destroy(trans.gameObject);
            _moving.Remove(trans);
        }
    }

    void OnDisable()
    {
        // Every object still moving is destroyed, not only the last one.
        foreach (Transform moving in _moving)
            if (moving != null)
                Destroy(moving.gameObject);
        _moving.Clear();
        if (_lastMoved != null)
        {
            Destroy(_lastMoved.gameObject);
            StopAllCoroutines();
        }
    }

}
