/*
 * Fades a CanvasGroup's alpha in or out over time with a coroutine, adding the CanvasGroup if it
 * is absent. Each call stops the running fade first, so only the latest In, Out or Set counts and
 * the stopped fade's callback never runs. Raycasts are blocked off as soon as a fade-out starts
 * and turned back on only when a fade-in completes.
 */
using UnityEngine;

public class FadeCanvas : MonoBehaviour
{
    CanvasGroup _thisCanvasGroup;

    bool _disableOnFadeOut;

    void GetReferences()
    {
        if (_thisCanvasGroup == null)
            _thisCanvasGroup = GetComponent<CanvasGroup>();

        if (_thisCanvasGroup == null)
            _thisCanvasGroup = gameObject.AddComponent<CanvasGroup>();
    }

    public void Set(float alpha)
    {
        GetReferences();
        StopAllCoroutines();
        _thisCanvasGroup.alpha = alpha;
    }

    public void In(float speed, System.Action callback = null)
    {
        GetReferences();
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(FadeInCorutine(speed, callback));
    }

    public void Out(float speed, bool disableOnFadeOut = true, System.Action callback = null)
    {
        GetReferences();
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        StopAllCoroutines();
        _thisCanvasGroup.blocksRaycasts = false;
        StartCoroutine(FadeOutCorutine(speed, callback));
        // Set after StartCoroutine yet still in time, because the coroutine yields on its first
        // frame and reads the flag only after its loop ends.
        _disableOnFadeOut = disableOnFadeOut;
    }

    System.Collections.IEnumerator FadeOutCorutine(float speed, System.Action callback)
    {
        // Fades always restart from full or zero alpha, and unscaled time keeps them running when
        // timeScale is 0. Example: speed 6 at 60 fps steps about 0.1 per frame, so a fade takes
        // about ten frames.
        for (float i = 1; i >= 0; i -= speed * Time.unscaledDeltaTime)
        {
            _thisCanvasGroup.alpha = i;
            yield return null;
        }
        _thisCanvasGroup.alpha = 0;

        if (gameObject.activeSelf && _disableOnFadeOut)
            gameObject.SetActive(false);
        if (callback != null)
            callback();
    }

    System.Collections.IEnumerator FadeInCorutine(float speed, System.Action callback)
    {
        for (float i = 0; i <= 1; i += speed * Time.unscaledDeltaTime)
        {
            _thisCanvasGroup.alpha = i;
            yield return null;
        }
        _thisCanvasGroup.alpha = 1;
        _thisCanvasGroup.blocksRaycasts = true;
        if (callback != null)
            callback();
    }


}
