/*
 * Top-level market screen that raises static events for the return, rewarded-video and premium
 * loot box buttons and opens the tabbed panels. Show keeps references to the player's coin and
 * grim Currency objects, and Update re-reads their values every frame. Changes to those objects
 * therefore appear on the next frame.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class MarketScreenController : BaseMonoBehaviour
{
    public delegate void ReturnButtonClickEventHandler();
    public static event ReturnButtonClickEventHandler ReturnButtonClickEvent = () => { };

    public delegate void RewardedVideoButtonClickEventHandler();
    public static event RewardedVideoButtonClickEventHandler RewardedVideoButtonClickEvent = () => { };

    public delegate void PremiumLootBoxButtonClickEventHandler();
    public static event PremiumLootBoxButtonClickEventHandler PremiumLootBoxButtonClickEvent = () => { };

    [Header("IAPMarketScreenController")]
    [SerializeField]
    private MarketPanelsController marketPanelsController = null;
    [SerializeField]
    private Text coinsAmountText = null;
    [SerializeField]
    private Text grimsAmountText = null;
    [SerializeField]
    private Button returnButton = null;
    [SerializeField]
    private Button rewardedVideoButton = null;
    [SerializeField]
    private Button premiumLootBoxButton = null;

    private Currency coins = null;
    private Currency grims = null;

    /// <summary>
    /// Counters stay as they are until Show stores the currencies. Coins get group separators, so
    /// 1234 becomes 1,234 in such cultures, while grims are plain.
    /// </summary>
    void Update()
    {
        if (coins != null)
            coinsAmountText.text = string.Format("{0:n0}", coins.value);

        if (grims != null)
            grimsAmountText.text = grims.value.ToString();
    }

    public override void Init()
    {
        base.Init();

        marketPanelsController.Init();

        returnButton.onClick.AddListener(() => { ReturnButtonClickEvent(); });
        rewardedVideoButton.onClick.AddListener(() => { RewardedVideoButtonClickEvent(); });
        premiumLootBoxButton.onClick.AddListener(() => { PremiumLootBoxButtonClickEvent(); });
    }

    public void Show(Catalog catalog, Player player)
    {
        // Calling Show while already active skips the base Show and only refreshes the panels and
        // button.
        if (this.gameObject.activeInHierarchy == false)
            Show();

        coins = player.coins;
        grims = player.grims;

        marketPanelsController.Show(catalog, player);

        ShowPremiumLootBoxButton(catalog, player);
    }

    /// <summary>
    /// The next Show call re-evaluates the button and may show it again.
    /// </summary>
    public void HidePremiumLootBoxButton()
    {
        this.premiumLootBoxButton.gameObject.SetActive(false);
    }

    private void ShowPremiumLootBoxButton(Catalog catalog, Player player)
    {
        // Shown while the player owns fewer vehicles than the catalog lists: owning 3 of 5 shows
        // it, owning 5 of 5 hides it.
        this.premiumLootBoxButton.gameObject.SetActive(player.inventory.vehicles.Count < catalog.vehicles.Count);
    }
}
