/*
 * Drives the in-level HUD: it initializes and shows the input, power-up and play panels, and shows
 * countdown and title messages. Show refreshes the panels for a level without re-running the base
 * show when the screen is already visible. Title messages clear themselves after TITLE_TIME
 * through a coroutine.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class LevelScreenController : BaseMonoBehaviour
{
    private const float TITLE_TIME = 1f;

    [Header("LevelScreenController")]
    [SerializeField] private InputPanelController inputPanelController;
    [SerializeField] private PowerUpsPanelController powerUpsPanelController;
    [SerializeField] private PlayPanelController playPanelController;

    [SerializeField] private Text titleText;
    [SerializeField] private Text countdownText;

    private Play play;
    private Inventory inventory;

    /// <summary>
    /// Child panels are initialized here, so this must run before any of the Show methods use them.
    /// </summary>
    public override void Init()
    {
        base.Init();

        inputPanelController.Init();
        powerUpsPanelController.Init();
        playPanelController.Init();
    }

    public void Show(Level level, Inventory inventory)
    {
        if (!gameObject.activeInHierarchy)
        {
            base.Show();
        }
        
        play = level.play;

        playPanelController.Show(level);
        // This only hands the inventory to the power-up panel. Its buttons are set later by
        // ShowPowerUpsPanel.
        powerUpsPanelController.Show(inventory);

        // Passing -1 clears the countdown label at the start of each level.
        ShowCountdownText(-1);
        HideTitleText();
    }

    public override void Hide()
    {
        base.Hide();

        inputPanelController.Hide();
    }

    /// <summary>
    /// Positive counts show the number, 0 shows "Go!" and negatives show nothing. Turning the
    /// object off and on again runs its enable logic afresh for each new value.
    /// </summary>
    public void ShowCountdownText(int count)
    {
        countdownText.gameObject.SetActive(false);
        countdownText.text = count > 0 ? count.ToString() : (count == 0 ? "Go!" : string.Empty);
        countdownText.gameObject.SetActive(true);
    }

    public void HideCountdownText()
    {
        countdownText.text = string.Empty;
    }

    public void ShowTitleText(string message)
    {
        // Each call starts its own routine. When calls overlap, an earlier routine's clear after
        // one second can blank a later message early.
        StartCoroutine(TitleTextRoutine(message));
    }

    public void HideTitleText()
    {
        titleText.text = string.Empty;
    }

    public void ShowInputPanel()
    {
        inputPanelController.Show();
    }

    public void HideInputPanel()
    {
        inputPanelController.Hide();
    }

    public void ShowPowerUpsPanel(PanelState state)
    {
        powerUpsPanelController.Show(state);
    }

    public void HidePowerUpsPanel()
    {
        powerUpsPanelController.Hide();
    }

    public IEnumerator TitleTextRoutine(string message)
    {
        titleText.gameObject.SetActive(false);
        titleText.text = message;
        titleText.gameObject.SetActive(true);

        yield return new WaitForSeconds(TITLE_TIME);

        HideTitleText();
    }
}
