/*
 * Lazily provides one component of type T for each closed generic type. Instance first looks for
 * an existing T in the loaded scenes, then reuses a GameObject named after the type or creates
 * one, adds T and marks only that new component DontDestroyOnLoad. Once OnApplicationQuit has run,
 * Instance returns null.
 */
using UnityEngine;

public class CSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance = null;
    private static bool _appIsQuitting = false;
    private static object _lock = new object();

    public static T Instance
    {
        get
        {
            // Returning null here keeps late calls during shutdown from building a fresh object.
            if (_appIsQuitting)
                return null;
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
                    if (_instance == null)
                    {
                        var className = (typeof(T)).ToString();

                        var singletonObject = GameObject.Find(className);

                        if (singletonObject == null)
                        {
                            singletonObject = new GameObject();

                            singletonObject.name = className;
                        }

                        _instance = singletonObject.AddComponent<T>();
                        DontDestroyOnLoad(_instance);
                    }
                }

                return _instance;
            }
        }
    }

    public virtual void OnApplicationQuit()
    {
        _appIsQuitting = true;
        _instance = null;
    }
}
