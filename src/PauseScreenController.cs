/*
 * Turns each of four pause-menu buttons into its own static event, so whatever handles continue,
 * restart, settings and exit can subscribe without a reference to this screen. Each event starts
 * with an empty delegate, so it can be raised with no listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PauseScreenController : BaseMonoBehaviour
{
    [SerializeField] private Button continueButton;
    [SerializeField] private Button restartButton;
    [SerializeField] private Button settingsButton;
    [SerializeField] private Button exitButton;

    public delegate void ContinueButtonClickEventHandler();
    public static event ContinueButtonClickEventHandler ContinueButtonClickEvent = delegate { };

    public delegate void RestartButtonClickEventHandler();
    public static event RestartButtonClickEventHandler RestartButtonClickEvent = delegate { };

    public delegate void SettingsButtonClickEventHandler();
    public static event SettingsButtonClickEventHandler SettingsButtonClickEvent = delegate { };

    public delegate void ExitButtonClickEventHandler();
    public static event ExitButtonClickEventHandler ExitButtonClickEvent = delegate { };

    /// <summary>
    /// Listeners are added on every call, so calling Init twice would raise each event twice per
    /// click.
    /// </summary>
    public override void Init()
    {
        base.Init();

        continueButton.onClick.AddListener(delegate
        {
            PauseScreenController.ContinueButtonClickEvent();
        });

        restartButton.onClick.AddListener(delegate
        {
            PauseScreenController.RestartButtonClickEvent();
        });

        settingsButton.onClick.AddListener(delegate
        {
            PauseScreenController.SettingsButtonClickEvent();
        });

        exitButton.onClick.AddListener(delegate
        {
            PauseScreenController.ExitButtonClickEvent();
        });
    }
}
