/*
 * Moves each listed image as a scroll view's content moves, giving a parallax effect. Every frame,
 * each entry's axis selects the content's x or y anchored position. Strictly inside the entry's
 * range from initialScrollRectValue to finalScrollRectValue the image is placed by interpolation;
 * outside that range it is pinned to one end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectParallaxController : MonoBehaviour
{
    [SerializeField]
    private ScrollRect scrollRect;

    [SerializeField]
    private List<ScrollRectParallaxImageData> imagesData;

    private void Update()
    {
        if (imagesData != null && imagesData.Count != 0)
        {
            imagesData.ForEach((data) => SetPosition(data));
        }
    }

    private void SetPosition(ScrollRectParallaxImageData imageData)
    {
        switch (imageData.scrollRectAxis)
        {
            case Axis.Vertical:
            {
                if (scrollRect.content.anchoredPosition.y > imageData.initialScrollRectValue)
                {
                    if (scrollRect.content.anchoredPosition.y < imageData.finalScrollRectValue)
                    {
                        imageData.rectTransform.anchoredPosition = GetRelativePosition(imageData, scrollRect.content.anchoredPosition.y);
                    }
                }

                if (scrollRect.content.anchoredPosition.y < imageData.initialScrollRectValue)
                {
                    imageData.rectTransform.anchoredPosition = imageData.finalPosition;
                }

                if (scrollRect.content.anchoredPosition.y > imageData.finalScrollRectValue)
                {
                    imageData.rectTransform.anchoredPosition = imageData.initialPosition;
                }
            }
            break;

            case Axis.Horizontal:
            {
                if (scrollRect.content.anchoredPosition.x > imageData.initialScrollRectValue)
                {
                    if (scrollRect.content.anchoredPosition.x < imageData.finalScrollRectValue)
                    {
                        imageData.rectTransform.anchoredPosition = GetRelativePosition(imageData, scrollRect.content.anchoredPosition.x);
                    }
                }

                // As on the vertical axis, the bounds map reversed, to the ends the interpolation reaches.
                if (scrollRect.content.anchoredPosition.x < imageData.initialScrollRectValue)
                {
                    imageData.rectTransform.anchoredPosition = imageData.finalPosition;
                }

                if (scrollRect.content.anchoredPosition.x > imageData.finalScrollRectValue)
                {
                    imageData.rectTransform.anchoredPosition = imageData.initialPosition;
                }
            }
            break;
        }
    }

    private Vector2 GetRelativePosition(ScrollRectParallaxImageData imageData, float currentScrollRectPositionValue)
    {
        // percent runs from 1 at the initial scroll value to 0 at the final one; with a range of 0
        // to 400 and the content at 100, percent = 1 - 100/400 = 0.75. The caller only gets here
        // when initial < value < final, so the range is never zero wide at this point.
        float percent = 1 - ((currentScrollRectPositionValue - imageData.initialScrollRectValue) / Mathf.Abs(imageData.initialScrollRectValue - imageData.finalScrollRectValue));

        // The result is the difference finalPosition - initialPosition scaled by percent, not an
        // offset added to initialPosition; an axis that does not change is then set to its initial
        // coordinate. From (50, 0) to (50, 100) at percent 0.75 this gives (0, 75), then (50, 75).
        Vector2 vector = new Vector2(imageData.finalPosition.x - imageData.initialPosition.x, imageData.finalPosition.y - imageData.initialPosition.y) * percent;

        if (imageData.finalPosition.x == imageData.initialPosition.x)
        {
            vector = new Vector2(imageData.initialPosition.x, vector.y);
        }

        if (imageData.finalPosition.y == imageData.initialPosition.y)
        {
            vector = new Vector2(vector.x, imageData.initialPosition.y);
        }

        return vector;
    }
}
