/*
 * Gives a MonoBehaviour type T one lazily found or created instance. Instance first searches the
 * scene for an existing T. If there is none, it creates a new GameObject carrying T, names it
 * after the type and keeps it across scene loads. Once OnApplicationQuit has set the quitting
 * flag, Instance returns null.
 */
using UnityEngine;

public class CrossSceneSingelton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    private static object _lock = new object();
    /// <summary>
    /// Static fields of a generic class are separate for each T, so every singleton type has its
    /// own instance, lock and quitting flag.
    /// </summary>
    private static bool applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            // Once the application quits, Instance returns null, so nothing is created while the
            // objects are destroyed.
            if (applicationIsQuitting)
            {
                return null;
            }

            // The lock keeps concurrent callers from each creating a new object.
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));

                    // With several T already in the scene, the one FindObjectOfType returned is
                    // kept and nothing new is created.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(singleton) " + typeof(T).ToString();
                        DontDestroyOnLoad(singleton);
                    }
                }

                return _instance;
            }
        }
    }

    public void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
}
