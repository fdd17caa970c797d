/*
 * Runs the in-level power-up bar and pause button. Button clicks are turned into static events,
 * with power-ups reported by PowerUpID. Show(Inventory) only stores the inventory;
 * Show(PanelState) makes the panel visible and decides which buttons can be pressed, so the
 * inventory must be stored first. Once the inventory is set, Update refreshes the amount labels
 * every frame, but button interactability changes only when Show(PanelState) runs again.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PowerUpsPanelController : BaseMonoBehaviour
{
    [SerializeField] private Button pauseButton;
    [SerializeField] private Button turboButton;
    [SerializeField] private Text turboAmountText;
    [SerializeField] private Button shieldButton;
    [SerializeField] private Text shieldAmountText;
    [SerializeField] private Button bombButton;
    [SerializeField] private Text bombAmountText;
    [SerializeField] private Button invincibilityButton;
    [SerializeField] private Text invincibilityAmountText;

    private Inventory inventory;

    public delegate void PauseButtonClickEventHandler();
    public static event PauseButtonClickEventHandler PauseButtonClickEvent = delegate { };

    public delegate void PowerUpButtonClickEventHandler(PowerUpID powerUpID);
    /// <summary>
    /// One event serves all power-ups; subscribers tell them apart by the PowerUpID argument.
    /// </summary>
    public static event PowerUpButtonClickEventHandler PowerUpButtonClickEvent = delegate { };

    private void Update()
    {
        if (inventory == null)
        {
            return;
        }

        ShowPowerUpsAmountTexts(inventory.powerUps);
    }

    public override void Init()
    {
        base.Init();

        pauseButton.onClick.AddListener(delegate
        {
            PowerUpsPanelController.PauseButtonClickEvent();
        });

        turboButton.onClick.AddListener(delegate
        {
            PowerUpsPanelController.PowerUpButtonClickEvent(PowerUpID.Turbo);
        });

        shieldButton.onClick.AddListener(delegate
        {
            PowerUpsPanelController.PowerUpButtonClickEvent(PowerUpID.Shield);
        });

        bombButton.onClick.AddListener(delegate
        {
            PowerUpsPanelController.PowerUpButtonClickEvent(PowerUpID.Bomb);
        });

        invincibilityButton.onClick.AddListener(delegate
        {
            PowerUpsPanelController.PowerUpButtonClickEvent(PowerUpID.Invincibility);
        });
    }

    /// <summary>
    /// Stores the inventory without showing the panel or touching the buttons.
    /// </summary>
    public void Show(Inventory inventory)
    {
        this.inventory = inventory;
    }

    public void Show(PanelState state)
    {
        // Showing only when inactive lets this overload be called repeatedly just to change the
        // button state.
        if (!gameObject.activeInHierarchy)
        {
            base.Show();
        }

        ShowPowerUpsButtons(state);
    }

    private void ShowPowerUpsButtons(PanelState state)
    {
        // A button is pressable only when the state is Active and the inventory holds that
        // power-up, looked up by the enum's name string. Any other state disables all four.
        turboButton.interactable = state == PanelState.Active && inventory.HasPowerUp(PowerUpID.Turbo.ToString()) ? true : false;
        shieldButton.interactable = state == PanelState.Active && inventory.HasPowerUp(PowerUpID.Shield.ToString()) ? true : false;
        bombButton.interactable = state == PanelState.Active && inventory.HasPowerUp(PowerUpID.Bomb.ToString()) ? true : false;
        invincibilityButton.interactable = state == PanelState.Active && inventory.HasPowerUp(PowerUpID.Invincibility.ToString()) ? true : false;
    }

    private void ShowPowerUpsAmountTexts(List<Item> powerUps)
    {
        ShowPowerUpText(turboAmountText, PowerUpID.Turbo);
        ShowPowerUpText(shieldAmountText, PowerUpID.Shield);
        ShowPowerUpText(bombAmountText, PowerUpID.Bomb);
        ShowPowerUpText(invincibilityAmountText, PowerUpID.Invincibility);
    }

    /// <summary>
    /// Toggles the label's parent, so the whole amount badge disappears when the power-up is not
    /// held, rather than showing an empty label.
    /// </summary>
    private void ShowPowerUpText(Text label, PowerUpID powerUpID)
    {
        if (inventory.HasPowerUp(powerUpID.ToString()))
        {
            label.text = inventory.GetPowerUpByID(powerUpID.ToString()).amount.ToString();
            label.transform.parent.gameObject.SetActive(true);

            return;
        }

        label.transform.parent.gameObject.SetActive(false);
    }
}
