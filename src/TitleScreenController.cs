/*
 * Title screen with no logic of its own. Init attaches a listener to each of its six buttons that
 * raises the matching static event. Play, settings, rate-us, facebook, extra-coins and market
 * clicks are therefore handled by whatever code subscribes. Clicks do nothing until Init has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScreenController : BaseMonoBehaviour
{
    [Header("TitleScreenController")]
    [SerializeField] private Button playButton = null;
    [SerializeField] private Button settingsButton = null;
    [SerializeField] private Button rateUsButton = null;
    [SerializeField] private Button facebookButton = null;
    [SerializeField] private Button extraCoinsButton = null;
    [SerializeField] private Button marketButton = null;

    public delegate void PlayButtonClickEventHandler();
	/// <summary>
	/// Each event is created with an empty delegate, so a click with no subscribers does nothing
	/// instead of causing a null reference exception.
	/// </summary>
	public static event PlayButtonClickEventHandler PlayButtonClickEvent = delegate {};
    
    public delegate void SettingsButtonClickEventHandler();
    public static event SettingsButtonClickEventHandler SettingsButtonClickEvent = delegate {};

    public delegate void RateUsButtonClickEventHandler();
    public static event RateUsButtonClickEventHandler RateUsButtonClickEvent = delegate {};

    public delegate void FacebookButtonClickEventHandler();
    public static event FacebookButtonClickEventHandler FacebookButtonClickEvent = delegate {};

    public delegate void ExtraCoinsButtonClickEventHandler();
    public static event ExtraCoinsButtonClickEventHandler ExtraCoinsButtonClickEvent = delegate {};

    public delegate void MarketButtonClickEventHandler();
    public static event MarketButtonClickEventHandler MarketButtonClickEvent = delegate {};

    public override void Init()
    {
        base.Init();

        playButton.onClick.AddListener(() => { PlayButtonClickEvent(); });
        settingsButton.onClick.AddListener(() => { SettingsButtonClickEvent(); });
        rateUsButton.onClick.AddListener(() => { RateUsButtonClickEvent(); });
        facebookButton.onClick.AddListener(() => { FacebookButtonClickEvent(); });
        extraCoinsButton.onClick.AddListener(() => { ExtraCoinsButtonClickEvent(); });
        marketButton.onClick.AddListener(() => { MarketButtonClickEvent(); });
    }
}
