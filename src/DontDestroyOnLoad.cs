/*
 * Keeps the GameObject it is attached to alive across scene loads once its Start runs.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
