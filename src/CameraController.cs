using UnityEngine;

/// <summary>
/// Eases the camera out while the tube rises and back in while it sinks, between two positions set
/// in the scene.
/// </summary>
public class CameraController : MonoBehaviour
{
    [SerializeField] Vector3 zoomInPosition;
    [SerializeField] Vector3 zoomOutPosition;
    [SerializeField] float zoomSpeed = 2;

    public void ZoomOut()
    {
        MoveTowards(zoomOutPosition);
    }

    public void ZoomIn()
    {
        MoveTowards(zoomInPosition);
    }

    void MoveTowards(Vector3 target)
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, zoomSpeed * Time.deltaTime);
    }
}
