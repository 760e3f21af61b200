/*
 * Gives each MonoBehaviour type T a static accessor that finds the scene instance lazily and
 * caches it.
 */
using UnityEngine;

public class SingletonGeneric<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T singleton = null;

    public static T Singleton
    {
        get
        {
            if (singleton == null)
                singleton = FindObjectOfType<T>();
            return singleton;
        }
    }
}
