/*
 * Loads the T asset from a Resources folder on first access, using the type's full name as the
 * path, and caches it; a missing asset yields null, and Delete clears the cache.
 */
using UnityEngine;

public class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load(typeof(T).ToString()) as T;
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
