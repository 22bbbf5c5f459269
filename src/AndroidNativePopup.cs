/// <summary>
/// Shows a short Android toast through Unity's Java bridge. It reads the current activity from
/// UnityPlayer, calls Toast.makeText with duration 0 (the short duration) and then show. Null or
/// empty messages do nothing, any exception from the Java calls is logged instead of thrown, and
/// the using declarations dispose each Java proxy when the method ends.
/// </summary>
public static class AndroidNativePopup
{
    public static void ShowAndroidToast(string message)
    {
        if (!string.IsNullOrEmpty(message))
        {
            try
            {
                using UnityEngine.AndroidJavaClass UnityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
                using UnityEngine.AndroidJavaObject currentActivity = UnityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
                using UnityEngine.AndroidJavaClass Toast = new UnityEngine.AndroidJavaClass("android.widget.Toast");

                using UnityEngine.AndroidJavaObject toast = Toast.CallStatic<UnityEngine.AndroidJavaObject>("makeText", currentActivity, message, 0);
                toast.Call("show");
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError("ShowAndroidToastError: " + e.Message);
            }
        }
    }
}
