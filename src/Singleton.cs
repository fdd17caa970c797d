/*
 * Creates one shared T the first time Instance is read; Delete logs and clears it, so the next
 * read constructs a new T.
 */
using UnityEngine;

public class Singleton<T> where T : new()
{
    protected static T instance;

    public Singleton()
    {
    }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }

            return instance;
        }
    }

    public static void Delete()
    {
        Debug.Log($"Deleting Singleton with type: {typeof(T)}");
        instance = default(T);
    }
}
