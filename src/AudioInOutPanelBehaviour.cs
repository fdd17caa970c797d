/*
 * Plays an optional sound on the UI audio layer each time the object is enabled and another each
 * time it is disabled, skipping either one whose clip is unassigned.
 */
using UnityEngine;

public class AudioInOutPanelBehaviour : MonoBehaviour
{
    [SerializeField]
    private AudioClip inAudioClip;

    [SerializeField]
    private AudioClip outAudioClip;

    private void OnEnable()
    {
        if (inAudioClip != null)
        {
            AudioSystem.Instance.PlayAudioClip(inAudioClip, AudioLayer.UI);
        }
    }

    private void OnDisable()
    {
        if (outAudioClip != null)
        {
            AudioSystem.Instance.PlayAudioClip(outAudioClip, AudioLayer.UI);
        }
    }
}
