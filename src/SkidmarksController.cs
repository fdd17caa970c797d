using UnityEngine;

/// <summary>
/// Holds the ring of skid mark sections the wheels leave behind; Reset wipes them so a new play
/// starts on a clean road.
/// </summary>
public class SkidmarksController : MonoBehaviour
{
    [SerializeField] private int maxMarks = 1024;

    private MarkSection[] skidmarks;

    public void Reset()
    {
        if (skidmarks == null)
        {
            skidmarks = new MarkSection[maxMarks];
        }

        for (int i = 0; i < skidmarks.Length; i++)
        {
            skidmarks[i] = new MarkSection();
        }
    }
}
