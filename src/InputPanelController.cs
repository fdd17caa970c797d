/*
 * Turns two on-screen buttons into steering and braking by writing their combined values into the
 * shared InputSystem data every frame.
 */
using UnityEngine;

public class InputPanelController : BaseMonoBehaviour
{
    [Header("InputPanelController")]
    public ButtonController leftButtonController;
    public ButtonController rightButtonController;

    private void Update()
    {
        SetInput();
    }

    /// <summary>
    /// Skipping base.Show when already active keeps repeated Show calls from re-running the base
    /// show logic.
    /// </summary>
    public override void Show()
    {
        if (gameObject.activeInHierarchy)
        {
            return;
        }

        base.Show();
    }

    private void SetInput()
    {
        // Braking needs both buttons held. With left 1 and right 1 the sum is 2, which is above
        // 1.5, so brake is 1; one button alone gives a sum of at most about 1, so brake is 0.
        InputSystem.Instance.inputData.brake = leftButtonController.inputValue + rightButtonController.inputValue > 1.5f ? 1 : 0;
        // Steer is right minus left. Left 1 with right 0 gives -1, right 1 with left 0 gives +1,
        // and both held cancel to 0.
        InputSystem.Instance.inputData.steer = -leftButtonController.inputValue + rightButtonController.inputValue;
    }
}
