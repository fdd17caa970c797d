/*
 * Shield power-up graphic that reports enemy trigger contacts through the callback given to Show,
 * which ShieldState uses to start its blink-out countdown.
 */
using System;
using UnityEngine;
using VehicleStates;

public class PowerUpShieldController : BaseMonoBehaviour
{
    [SerializeField]
    private GameObject tribal;

    private Action onTriggerEnter;

    void OnTriggerEnter(Collider collider)
    {
        // Nothing guards against repeats, so each enemy contact runs the callback again.
        if (collider.gameObject.layer == (int)Enums.CollisionLayer.Enemy && onTriggerEnter != null)
        {
            onTriggerEnter();
        }
    }

    public void Show(Action onTriggerEnter)
    {
        base.Show();
        this.onTriggerEnter = onTriggerEnter;
        ShowTribal();
    }

    public void ToggleTribal()
    {
        // Flips based on the hierarchy state, so a tribal under an inactive parent is set active
        // on every call.
        tribal.SetActive(!tribal.activeInHierarchy);
    }

    public void ShowTribal()
    {
        tribal.SetActive(true);
    }
}
