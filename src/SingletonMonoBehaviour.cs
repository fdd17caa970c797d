/*
 * Gives T a static Instance that, when unset, searches the loaded scenes for an active object of
 * type T and caches it, returning null if none exists; Delete logs and clears the cache.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public SingletonMonoBehaviour()
    {
    }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }

            return instance;
        }
    }

    public static void Delete()
    {
        Debug.Log($"Deleting Singleton of type: {typeof(T)}");
        instance = null;
    }
}
