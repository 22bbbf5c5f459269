/*
 * Shows and hides a screen through its FadeCanvas, tracking whether the screen counts as shown and
 * whether a fade is running. A call that would change nothing, such as Hide on a hidden screen or
 * Show during a show fade, runs its callback at once. Otherwise _isShow flips immediately, before
 * any fade finishes. The first call captures the starting visible state from whether the object is
 * active.
 */
using UnityEngine;

[RequireComponent(typeof(FadeCanvas))]
public class ScreenBase : MonoBehaviour
{
    [SerializeField]
    private float _showSpeed = 6f;
    [SerializeField]
    private float _hideSpeed = 12f;
    bool _hiding;
    bool _showing;
    bool _isShow;

    FadeCanvas _fadeCanvas;



    void GetReferences()
    {
        if (_fadeCanvas == null)
        {
            _fadeCanvas = GetComponent<FadeCanvas>();
            _isShow = gameObject.activeSelf;
        }


        if (_fadeCanvas == null)
            _fadeCanvas = gameObject.AddComponent<FadeCanvas>();
    }

    public void Hide(bool faded = true, System.Action onHide = null)
    {
        GetReferences();
        if (_hiding || !_isShow)
        {
            if (onHide != null)
                onHide();
            return;
        }



        // Hiding stops a Show fade that is still running, and its callback with it.
        _showing = false;
        if (faded)
        {
            _hiding = true;
            _fadeCanvas.Out(_hideSpeed, true, () =>
           {
               _hiding = false;
               gameObject.SetActive(false);
               if (onHide != null)
                   onHide();
               return;
           });
        }
        else
        {
            if (onHide != null)
                onHide();
            // Without a fade, the callback runs before the object is deactivated.
            gameObject.SetActive(false);
        }
        _isShow = false;
    }

    public void Show(bool faded = true, System.Action onShown = null)
    {
        GetReferences();

        if (_showing || _isShow)
        {
            if (onShown != null)
                onShown();
            return;
        }

        gameObject.SetActive(true);
        // Fading in or Set stops a Hide fade that is still running, and its callback with it.
        _hiding = false;

        if (faded)
        {
            _showing = true;
            _fadeCanvas.In(_showSpeed, () => {_showing = false; if (onShown != null)
                    onShown(); return; });
        }
        else
        {
            if (onShown != null)
                onShown();
            // Set(1) stops any running fade and makes the screen fully opaque at once.
            _fadeCanvas.Set(1);
        }

        _isShow = true;
    }
}
