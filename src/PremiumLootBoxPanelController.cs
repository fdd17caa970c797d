/*
 * Offers a premium loot box for in-app purchase and plays its opening. Init must run first, since
 * it wires the return button and the child panels. Show stores the catalog, player, level, box and
 * close callback, fills the prize thumbnails, subscribes to IAPSystem.ProcessPurchaseEvent and
 * enables the play button. A click starts the store purchase; the purchase event then plays the
 * opening animation and runs a promise chain that grants the box, draws an item, hands its prize
 * to the prize panel and consumes it. Hide calls onClose and unsubscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class PremiumLootBoxPanelController : BaseMonoBehaviour
{
    [SerializeField] private PremiumLootBoxPrizesPanelController premiumLootBoxPrizesPanelController;
    [SerializeField] private OnAnimationTriggerBehaviour onAnimationTriggerBehaviour;
    [SerializeField] private PremiumLootBoxPrizePanelController premiumLootBoxPrizePanelController;
    [SerializeField] private Button returnButton;
    [SerializeField] private Button playButton;

    private Catalog catalog;
    private Player player;
    private Level level;
    private Action onClose;
    private CatalogIAPItem lootBox;

    public override void Init()
    {
        base.Init();

        returnButton.onClick.AddListener(Hide);

        premiumLootBoxPrizesPanelController.Init();
        onAnimationTriggerBehaviour.Init();
        premiumLootBoxPrizePanelController.Init();
    }

    public void Show(CatalogIAPItem lootBox, List<CatalogPrize> prizes, Catalog catalog, Player player, Level level, Action onClose = null)
    {
        base.Show();

        this.catalog = catalog;
        this.player = player;
        this.onClose = onClose;
        this.level = level;
        this.lootBox = lootBox;

        onAnimationTriggerBehaviour.Show();

        premiumLootBoxPrizesPanelController.Show(prizes);

        AddListeners();

        ShowPlayButton();

        onAnimationTriggerBehaviour.Show("Idle", null);
    }

    public override void Hide()
    {
        base.Hide();

        onClose?.Invoke();

        RemoveListeners();
    }

    public void OnProcessPurchaseEvent(string lootBoxID)
    {
        level.session.hasMadePurchase = true;

        SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("OnSlotMachineAnimation", AudioLayer.UI, false);
        // The prize panel opens when the animation finishes and waits there until SetPrize below
        // supplies a prize, so either may happen first; closing the prize panel hides this panel
        // as well.
        onAnimationTriggerBehaviour.Show("Opening", () =>
        {
            premiumLootBoxPrizePanelController.Show(Hide);

            SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("OnPrize", AudioLayer.UI, false);
        });
        
        // Keeps a second purchase from being started while the box is opening.
        HidePlayButton();

        // Each step runs only after the previous promise resolves; a rejection anywhere skips the
        // later steps and is logged.
        LootBoxPurchaseSystem.Apply(LootBoxID.rc_chase_loot_box_01.ToString(), player).Then(() =>
        {
            PremiumLootBoxSystem.Apply(player, catalog).Then(item =>
            {
                premiumLootBoxPrizePanelController.SetPrize(catalog.GetPrizeByID(item.id));
                PremiumPrizeConsumptionSystem.Apply(item, player, catalog).Catch(Debug.LogException);
            }).Catch(Debug.LogException);
        }).Catch(Debug.LogException);
    }

    public void ShowPlayButton()
    {
        // Removing first keeps repeated showings from stacking click handlers.
        playButton.onClick.RemoveListener(OnPlayButtonClick);
        playButton.onClick.AddListener(OnPlayButtonClick);
        playButton.interactable = true;
    }

    public void HidePlayButton()
    {
        playButton.interactable = false;
    }

    protected void AddListeners()
    {
        IAPSystem.ProcessPurchaseEvent += new IAPSystem.ProcessPurchaseEventHandler(OnProcessPurchaseEvent);
    }

    protected void RemoveListeners()
    {
        // A new delegate to the same method on this instance compares equal to the one added, so
        // this unsubscribes it.
        IAPSystem.ProcessPurchaseEvent -= new IAPSystem.ProcessPurchaseEventHandler(OnProcessPurchaseEvent);
    }

    private void OnPlayButtonClick()
    {
        CodelessIAPStoreListener.Instance.InitiatePurchase(lootBox.id);
    }
}
