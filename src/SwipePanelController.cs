using UnityEngine;
using UnityEngine.EventSystems;

namespace TPM
{
    /// <summary>
    /// Turns a drag across the panel into a swipe in its main direction.
    /// </summary>
    public class SwipePanelController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public delegate void SwipeEventHandler(Direction direction);
        public static event SwipeEventHandler SwipeEvent = delegate {};

        /// <summary>
        /// Shorter drags, in pixels, are not swipes.
        /// </summary>
        [SerializeField] private float minSwipeDistance = 50f;

        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {
        }

        /// <summary>
        /// The longer axis of the drag picks the direction; a finger moving left swipes left.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            Vector2 delta = eventData.position - eventData.pressPosition;

            if (delta.magnitude < minSwipeDistance)
            {
                return;
            }

            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                SwipeEvent(delta.x > 0 ? Direction.Right : Direction.Left);
            }
            else
            {
                SwipeEvent(delta.y > 0 ? Direction.Up : Direction.Down);
            }
        }
    }
}
