using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A hold button: isPressed follows the finger, and inputValue eases towards 1 while it is held
/// and back to 0 once it is lifted.
/// </summary>
public class ButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float inputValue;
    public bool isPressed;

    /// <summary>
    /// Units per second; at 5 the value goes from 0 to 1 in 0.2 s.
    /// </summary>
    [SerializeField] private float sensitivity = 5f;

    private void Update()
    {
        inputValue = Mathf.MoveTowards(inputValue, isPressed ? 1 : 0, sensitivity * Time.deltaTime);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressed = false;
    }
}
