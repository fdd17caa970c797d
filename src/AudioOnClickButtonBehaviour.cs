/*
 * Plays the assigned clip on the UI audio layer each time the Button on the same object is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioOnClickButtonBehaviour : MonoBehaviour
{
    [SerializeField]
    private AudioClip audioClip;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => AudioSystem.Instance.PlayAudioClip(audioClip, AudioLayer.UI));
    }
}
