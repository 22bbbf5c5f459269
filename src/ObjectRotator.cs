/*
 * Spins the object on the selected axes every frame, optionally with a random start angle and a
 * random spin direction.
 */
using UnityEngine;

public class ObjectRotator : MonoBehaviour
{
    [SerializeField]
    private bool _randomizeStartRotation = true;
    [SerializeField]
    private float _rotationSpeed;
    [SerializeField]
    private bool _x;
    [SerializeField]
    private bool _y;
    [SerializeField]
    private bool _z;

    Transform _transform;

    void OnEnable()
    {
        if (_randomizeStartRotation)
        {
            // Flips the stored speed with a 50% chance on each enable, so the direction is random
            // each time.
            _rotationSpeed = Random.Range(0, 2) == 0 ? -_rotationSpeed : _rotationSpeed;
        }
    }

    void Awake()
    {
        _transform = transform;
        if (_randomizeStartRotation)
            _transform.Rotate(_x ? Random.Range(0, 360) : 0, _y ? Random.Range(0, 360) : 0, _z ? Random.Range(0, 360) : 0);
    }

    void LateUpdate()
    {

        // Speed is scaled by 10 per second, so a speed of 3 turns 30 degrees a second.
        _transform.Rotate(_x ? _rotationSpeed * Time.deltaTime * 10 : 0, _y ? _rotationSpeed * Time.deltaTime * 10 : 0, _z ? _rotationSpeed * Time.deltaTime * 10 : 0);

    }
}
