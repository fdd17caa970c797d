/*
 * Turns the invincibility model's renderer on or off; InvincibleState flips it on each blink so it
 * alternates with the chassis.
 */
using UnityEngine;
using VehicleStates;

public class PowerUpInvincibleController : BaseMonoBehaviour
{
    [SerializeField]
    private Renderer model;

    public override void Show()
    {
        base.Show();
        model.enabled = true;
    }

    public void ShowModel()
    {
        model.enabled = true;
    }

    public void ToggleModel()
    {
        model.enabled = !model.enabled;
    }
}
