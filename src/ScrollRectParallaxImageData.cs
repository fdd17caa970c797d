/*
 * Holds one parallax image's settings: the axis and scroll range that drive it, the two positions
 * it moves between, and its RectTransform cached in Awake.
 */
using UnityEngine;

public class ScrollRectParallaxImageData : MonoBehaviour
{
    [Header("ScrollRect")]
    public Axis scrollRectAxis;

    public int initialScrollRectValue;

    public int finalScrollRectValue;

    [Header("Translation")]
    public Vector2 initialPosition;

    public Vector2 finalPosition;

    [HideInInspector]
    public RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }
}
