/*
 * Each frame, holding both arrow keys sets the keyboard brake to 1 and steering to 0. Otherwise
 * the brake is 0 and steering follows the Horizontal axis.
 */
using RSG;
using UnityEngine;

public class InputSystem : SingletonMonoBehaviour<InputSystem> {
    public InputData inputData = new InputData();
    public InputData keyboardInputData = new InputData();

    private void Update()
    {
        keyboardInputData.brake = Input.GetKey(KeyCode.RightArrow) && Input.GetKey(KeyCode.LeftArrow) ? 1 : 0;
        keyboardInputData.steer = keyboardInputData.brake == 1 ? 0 : Input.GetAxis("Horizontal");
    }
}
