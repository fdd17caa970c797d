/*
 * Slides a UI panel in from one side when it is enabled and moves it toward that side when it is
 * disabled. Awake records the anchored position the panel rests at. Each enable offsets the panel
 * by distance in the chosen direction from wherever it currently sits, then tweens only that axis
 * back to the recorded position.
 */
using DG.Tweening;
using UnityEngine;

public class PositionPanelBehaviour : MonoBehaviour
{
    [SerializeField]
    private Direction direction;

    private RectTransform rectTransform;

    private Vector2 initialPosition;

    [Header("MovePanelController")]
    [SerializeField]
    private float time = 0.3f;

    [SerializeField]
    private Ease ease = Ease.InOutQuart;

    [SerializeField]
    private int distance = 200;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        initialPosition = rectTransform.anchoredPosition;
    }

    private void OnEnable()
    {
        if (!rectTransform)
        {
            return;
        }

        switch (direction)
        {
            case Direction.Left:
                // The offset is taken from the current anchored position, not the recorded one, so
                // an enable during a running tween starts from the point that tween had reached;
                // at rest x = 0 with distance 200, Left starts at x = -200 and slides to 0.
                rectTransform.anchoredPosition = new Vector3(rectTransform.anchoredPosition.x - distance, rectTransform.anchoredPosition.y);
                rectTransform.DOAnchorPosX(initialPosition.x, time).SetEase(ease);
                break;

            case Direction.Right:
                rectTransform.anchoredPosition = new Vector3(rectTransform.anchoredPosition.x + distance, rectTransform.anchoredPosition.y);
                rectTransform.DOAnchorPosX(initialPosition.x, time).SetEase(ease);
                break;

            case Direction.Up:
                rectTransform.anchoredPosition = new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y + distance);
                rectTransform.DOAnchorPosY(initialPosition.y, time).SetEase(ease);
                break;

            case Direction.Down:
                rectTransform.anchoredPosition = new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y - distance);
                rectTransform.DOAnchorPosY(initialPosition.y, time).SetEase(ease);
                break;
        }
    }

    private void OnDisable()
    {
        if (!rectTransform)
        {
            return;
        }

        switch (direction)
        {
            case Direction.Left:
                // The exit tween targets a local position of plus or minus distance on a single
                // axis, measured from the parent's origin rather than from the rest position; Left
                // with distance 200 moves toward local x = -200.
                transform.DOLocalMoveX(-distance, time);
                break;

            case Direction.Right:
                transform.DOLocalMoveX(distance, time);
                break;

            case Direction.Up:
                transform.DOLocalMoveY(distance, time);
                break;

            case Direction.Down:
                transform.DOLocalMoveY(-distance, time);
                break;
        }
    }
}
