/*
 * Runs the level-complete screen. Init sets up the nested prize and chest panels and routes each
 * navigation, chest and premium loot-box button to a static event. Show keeps references to the
 * player's coins and grims, resets the prize panel, fills in the level's grims and chest counts,
 * calls the chest button behaviour's Show and hides the loot-box button. Other code then drives
 * the rest through the public methods, such as revealing the prize or chest panel and the
 * navigation buttons. The currency totals refresh every frame from the stored references.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteScreenController : BaseMonoBehaviour
{
	const string TEXT_SEPARATOR = " / ";

    [Header("Player Panel")]
    [SerializeField] private Text coinsAmountText = null;
    [SerializeField] private Text grimsAmountText = null;
    
    [Header("Play Panel")]
    [SerializeField] private LevelCompletePrizePanelController prizePanelController = null;
    [SerializeField] private LevelCompleteChestPanelController chestPanelController = null;
    [SerializeField] private Text levelGrimsAmountText = null;
    [SerializeField] private Text levelChestAmountText = null;
    [SerializeField] private ButtonShakeBehaviour chestButtonBehaviour = null;

    [Header("Buttons Panel")]
    [SerializeField] private Button returnButton = null;
    [SerializeField] private Button replayButton = null;
    [SerializeField] private Button continueButton = null;
    [SerializeField] private Button premiumLootBoxButton = null;

    private Currency coins;
    private Currency grims;
    
    public delegate void ReturnButtonClickEventHandler();
    public static event ReturnButtonClickEventHandler ReturnButtonClickEvent = delegate {};
    
    public delegate void ReplayButtonClickEventHandler();
    public static event ReplayButtonClickEventHandler ReplayButtonClickEvent = delegate {};

    public delegate void ContinueButtonClickEventHandler();
    public static event ContinueButtonClickEventHandler ContinueButtonClickEvent = delegate {};

    public delegate void ChestButtonClickEventHandler();
    public static event ChestButtonClickEventHandler ChestButtonClickEvent = delegate {};

    public delegate void PremiumLootBoxButtonClickEventHandler();
    public static event PremiumLootBoxButtonClickEventHandler PremiumLootBoxButtonClickEvent = delegate {};

    /// <summary>
    /// Both references stay null until the first Show, so nothing is written before then. Coins use
    /// the n0 format, which groups thousands and drops decimals, so 12345 shows as 12,345 under a
    /// culture that uses commas.
    /// </summary>
    void Update()
    {
        if(coins != null) coinsAmountText.text = string.Format("{0:n0}", coins.value);
        if(grims != null) grimsAmountText.text = grims.value.ToString();
    }

    public override void Init()
    {
        base.Init();

        prizePanelController.Init();
        chestPanelController.Init();

        returnButton.onClick.AddListener(() => { ReturnButtonClickEvent(); });
        replayButton.onClick.AddListener(() => { ReplayButtonClickEvent(); });
        continueButton.onClick.AddListener(() => { ContinueButtonClickEvent(); });

        chestButtonBehaviour.Init(() => { ChestButtonClickEvent(); });
        
        premiumLootBoxButton.onClick.AddListener(() => { PremiumLootBoxButtonClickEvent(); });
    }

    public void Show(Player player, Play play)
    {
        base.Show();

        coins = player.coins;
        grims = player.grims;

        prizePanelController.Hide();

        ShowPlay(play);

        chestButtonBehaviour.Show();

        HidePremiumLootBoxButton();
    }

    public void ShowPrizePanelController(Currency currency)
    {
        prizePanelController.Show(currency);
    }
    
    public void ShowChestButton()
    {
        chestButtonBehaviour.Play();
    }

    public void ShowChestPanelController(CatalogPrize prize)
    {
        // Opening the chest panel also brings back the return, replay and continue buttons.
        chestPanelController.Show(prize);
        ShowNavigationButtonsPanel();
    }

    public void ShowNavigationButtonsPanel()
    {
        returnButton.gameObject.SetActive(true);
        replayButton.gameObject.SetActive(true);
        continueButton.gameObject.SetActive(true);
    }

    public void HideNavigationButtonsPanel()
    {
        returnButton.gameObject.SetActive(false);
        replayButton.gameObject.SetActive(false);
        continueButton.gameObject.SetActive(false);
    }

    public void ShowPremiumLootBoxButton(Catalog catalog, Player player)
    {
        // The button is visible only while the player owns fewer vehicles than the catalog lists:
        // owning 3 of 5 shows it, and owning 5 of 5 hides it.
        premiumLootBoxButton.gameObject.SetActive(player.inventory.vehicles.Count < catalog.vehicles.Count);
    }

    public void HidePremiumLootBoxButton()
    {
        premiumLootBoxButton.gameObject.SetActive(false);
    }

    private void ShowPlay(Play play)
    {
		levelGrimsAmountText.text = play.grims.Count() + TEXT_SEPARATOR + Config.TotalLevelGrimsAmount;
        // A chest equal to true counts as 1 and anything else as 0, so a found chest with a level
        // total of 1 reads "1 / 1".
        levelChestAmountText.text = ((play.chest == true) ? 1 : 0) + TEXT_SEPARATOR + Config.TotalLevelChestsAmount;
    }
}
