using UnityEngine;

/// <summary>
/// State machine singleton which allow easy access to the state machine
/// </summary>
/// <typeparam name="T">State machine</typeparam>
public class SingletonStateMachine<T> : StateMachine where T : StateMachine
{
    protected static T instance;

    public SingletonStateMachine()
    {
    }

    /// <summary>
    /// Found in the scene, never created; null while no T is active.
    /// </summary>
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

    /// <summary>
    /// Deletes the singleton instance
    /// </summary>
    public static void Delete()
    {
        Debug.Log($"Deleting Singleton of type: {typeof(T)}");
        instance = null;
    }
}
