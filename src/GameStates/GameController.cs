/*
 * Runs the game's screens as a state machine in which GameController owns the view, garage and
 * level controllers plus one shared Game object, and each To…State method switches to exactly one
 * state class. Every state derives from BaseState, which on Awake copies the controller's screen,
 * panel and controller references and the Game reference. Data one state writes into Game
 * (catalog, player, chosen level) is therefore read by later states. Start-up runs LocalInitState,
 * which in production checks the connection and logs in, then DataInitState loads remote data,
 * PlayerInitState prepares the player and UI, and TitleState opens the menus. Each state
 * subscribes to static UI events through its AddListeners and RemoveListeners overrides.
 */
using DG.Tweening;
using RSG;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class GameController : StateMachine
{
    public ViewController viewController;
    public GarageController garageController;
    public LevelController levelController;

    /// <summary>
    /// Shared by reference with every state; states assign its members (catalog, player, level
    /// fields) rather than replacing the object.
    /// </summary>
    public Game game;

    /// <summary>
    /// The three controllers are initialised before Game is built and before the first state is
    /// entered, so states can use them as soon as they run.
    /// </summary>
    private void Awake()
    {
        viewController.Init();
        garageController.Init();
        levelController.Init();

        game = new Game();

        ToLocalInitState();
    }

    public void ToLocalInitState()
    {
        ChangeState<GameStates.LocalInitState>();
    }

    public void ToDataInitState()
    {
        ChangeState<GameStates.DataInitState>();
    }

    public void ToPlayerInitState()
    {
        ChangeState<GameStates.PlayerInitState>();
    }

    public void ToTitleState()
    {
        ChangeState<GameStates.TitleState>();
    }

    public void ToNoConnectionState()
    {
        ChangeState<GameStates.NoConnectionState>();
    }

    public void ToLevelState()
    {
        ChangeState<GameStates.LevelState>();
    }

    public void ToMarketState()
    {
        ChangeState<GameStates.MarketState>();
    }

    public void ToVehicleSelectionState()
    {
        ChangeState<GameStates.VehicleSelectionState>();
    }

    public void ToLevelSelectionState()
    {
        ChangeState<GameStates.LevelSelectionState>();
    }
}

namespace GameStates
{
	/// <summary>
	/// Base for all game states; it must sit on the same GameObject as GameController, because
	/// Awake finds the controller with GetComponent.
	/// </summary>
	public class BaseState : global::State
	{
		protected GameController gameController;

		protected ViewController viewController;
	    protected GarageController garageController;
	    protected LevelController levelController;

		protected InitScreenController initScreenController;
		protected NoConnectionScreenController noConnectionScreenController;
		protected TitleScreenController titleScreenController;
		protected LevelSelectionScreenController levelSelectionScreenController;
	    protected VehicleSelectionScreenController vehicleSelectionScreenController;
		protected MarketScreenController marketScreenController;
		protected LevelScreenController levelScreenController;
	    protected GameOverScreenController gameOverScreenController;
		protected LevelLoadScreenController levelLoadScreenController;

	    protected SettingsPanelController settingsPanelController;
	    protected MoreGamesPanelController moreGamesPanelController;

		protected BaseMonoBehaviour loaderController;
		protected PopUpController popUpController;
        protected CrossPromoPanelController crossPromoPanelController;
        protected RateUsPanelController rateUsPanelController;
        protected PremiumLootBoxPanelController premiumLootBoxPanelController;

	    protected Game game;

	    /// <summary>
	    /// Caches every reference once so subclasses can use these fields in Enter, Exit and event
	    /// handlers without further lookups.
	    /// </summary>
	    private void Awake()
		{
			gameController = GetComponent<GameController>();

			viewController = gameController.viewController;
	        garageController = gameController.garageController;
	        levelController = gameController.levelController;

			initScreenController = viewController.initScreenController;
	        noConnectionScreenController = viewController.noConnectionScreenController;
			titleScreenController = viewController.titleScreenController;
	        levelSelectionScreenController = viewController.levelSelectionScreenController;
	        vehicleSelectionScreenController = viewController.vehicleSelectionScreenController;
			marketScreenController = viewController.marketScreenController;
			levelScreenController = viewController.levelScreenController;
	        gameOverScreenController = viewController.gameOverScreenController;
			levelLoadScreenController = viewController.levelLoadScreenController;

	        settingsPanelController = viewController.settingsPanelController;
	        moreGamesPanelController = viewController.moreGamesPanelController;

			loaderController = viewController.loaderController;
            popUpController = viewController.popUpController;
            crossPromoPanelController = viewController.crossPromoPanelController;
            rateUsPanelController = viewController.rateUsPanelController;
            premiumLootBoxPanelController = viewController.premiumLootBoxPanelController;

			game = gameController.game;
		}

		public override void Enter()
		{
			base.Enter();
		}

		public override void Exit()
		{
			base.Exit();
		}

	    /// <summary>
	    /// Reads the amount from the catalog's rewarded-video prize, so the pop-up text, the server
	    /// grant and the local coin increase all use the same value.
	    /// </summary>
	    protected virtual void OnRewardedVideoCompleted()
	    {
	        CatalogPrize prize = game.catalog.GetPrizeByID(PrizeID.RewardedVideoPrize.ToString());

	        popUpController.Show(new PopUpData(
	            PopUpType.Info,
	            "Congrats!!!".ToUpper(),
                "You've got " + prize.currency.value + " extra coins",
	            "Ok!"));

            // The server grant is not awaited and a failure is only logged, while the local coin
            // count below rises at once in either case.
            CurrencyService.AddCurrency(prize.currency.code, prize.currency.value)
                .Catch(Debug.LogException);

	        game.player.coins.IncreaseValue(prize.currency.value);
	    }

	    /// <summary>
	    /// Shared by MarketState's purchase handlers; when the pop-up runs its callback, it may
	    /// open the rate-us panel.
	    /// </summary>
	    protected void ShowItemPurchasePopUp(CatalogItem item)
	    {
	        popUpController.Show(new PopUpData(
	            PopUpType.Thumb,
	            "Yes!",
	            "You've purchased " + item.displayName,
	            "Neat!",
	            ResourcesSystem.Instance.GetThumbByItemClass(item.itemClass, item.id),
	            () =>
	            {
	                // The panel is skipped only for a power-up while HasMadePowerUpPurchases
	                // returns true for the publisher's limit; any other item class, or a power-up
	                // while it returns false, shows it.
	                if (!game.level.session.HasMadePowerUpPurchases(game.publisherData.rateUsPanelData.maxPowerUpPurchasePrompts)
	                    || item.itemClass != ItemClass.PowerUp)
	                {
	                    rateUsPanelController.Show();
	                }
	            }));
	    }
	}

    /// <summary>
    /// Starts five independent loads at once and moves on only after READY signals arrive. Each
    /// load signals even when it fails, so a failed load leaves its Game member unassigned instead
    /// of stopping start-up.
    /// </summary>
    public class DataInitState : BaseState
    {
        /// <summary>
        /// Catalog 2 + publisher 1 + rules 1 + player 1 + content 1 = 6 signals, one per completed
        /// step.
        /// </summary>
        private const int READY = 6;

        /// <summary>
        /// Counts ToNextScreen calls so far and is compared against READY.
        /// </summary>
        private int state = 0;

        public override void Enter()
        {
            base.Enter();

            initScreenController.Show();

            // The catalog path signals twice: once from InitIAPSystem on success (from Catch on a
            // failure) and once from Done after the chain ends.
            CatalogService.GetCatalog()
                .Then(catalog =>
                {
                    game.catalog = catalog;

                    InitIAPSystem();
                })
                .Catch(ex =>
                {
                    Debug.LogException(ex);
                    ToNextScreen();
                })
                .Done(catalog =>
                {
                    ToNextScreen();
                });

            PublisherDataService.GetPublisherData()
                .Then(publisherData => game.publisherData = publisherData)
                .Catch(Debug.LogException)
                .Done(publisherData =>
                {
                    ToNextScreen();
                });

            RulesDataService.GetRulesData()
                .Then(rulesData =>
                {
                    // Rules data goes into the shared Config asset as well as into Game, so code
                    // reading either one finds it.
                    SingletonScriptableObject<Config>.Instance.rulesData = rulesData;
                    game.rulesData = rulesData;
                })
                .Catch(Debug.LogException)
                .Done(rulesData =>
                {
                    ToNextScreen();
                });

            // The player load has no Done step, so it signals from Then on success or from Catch
            // on failure, once either way.
            PlayerService.GetPlayer()
                .Then(player =>
                {
                    game.player = player;

                    // Settings are copied into Config, which the settings panel later writes back
                    // into player data (see PlayerInitState.InitUI).
                    SingletonScriptableObject<Config>.Instance.settingsData = player.playerData.settingsData;

                    ToNextScreen();
                })
                .Catch(ex =>
                {
                    Debug.LogException(ex);
                    ToNextScreen();
                });

            ContentDataService.GetContentData()
                .Then(contentData => game.contentData = contentData)
                .Catch(Debug.LogException)
                .Done(contentData =>
                {
                    ToNextScreen();
                });
        }

        public override void Exit()
        {
            base.Exit();

            initScreenController.Hide();
        }

        /// <summary>
        /// The order in which the loads finish does not matter; only the sixth call moves on. For
        /// example, calls 1 to 5 just log and return, and call 6 switches to PlayerInitState.
        /// </summary>
        public void ToNextScreen()
        {
            state++;

            Debug.LogWarning("ToNextScreen " + state);

            if (state < READY)
            {
                return;
            }

            gameController.ToPlayerInitState();
        }

        /// <summary>
        /// Fills each catalog IAP item's store price from the store, then signals readiness, also
        /// when the store fails; if the store was already set up it signals at once.
        /// </summary>
        private void InitIAPSystem()
        {
            // If the store was set up on an earlier pass, prices are not fetched again and the
            // catalog's signal is sent at once.
            if (IAPSystem.Instance.isInit)
            {
                ToNextScreen();
            }
            else
            {
                IAPSystem.Instance.Init()
                    .Then(storeItems =>
                    {
                        // Store prices are matched to catalog items by id, so an item missing from
                        // the store keeps its price.
                        game.catalog.iapItems.ForEach(item =>
                        {
                            // FirstOrDefault gives null when the store lacks an item with this id,
                            // which leaves the item at its starting price of zero.
                            CatalogIAPItem storeItem = storeItems.FirstOrDefault(i => i.id == item.id);

                            if (storeItem != null)
                            {
                                item.storePrice = storeItem.storePrice;
                            }
                        });

                        ToNextScreen();
                    })
                    .Catch(ex =>
                    {
                        Debug.LogException(ex);
                        ToNextScreen();
                    });
            }
        }
    }

    /// <summary>
    /// Reached from VehicleSelectionState, its return button leads back there, and the play button
    /// starts the chosen level.
    /// </summary>
    public class LevelSelectionState : BaseState
    {
	    public override void Enter()
	    {
	        base.Enter();

            levelSelectionScreenController.Show(game.player);

            moreGamesPanelController.Hide();
	    }

	    public override void Exit()
	    {
	        base.Exit();

            levelSelectionScreenController.Hide();
	    }

        public void OnReturnButtonClickEvent()
        {
            gameController.ToVehicleSelectionState();
        }

	    public void OnSettingsButtonClickEvent()
	    {
            settingsPanelController.Show();
	    }

	    public void OnMarketButtonClickEvent()
	    {
	        FirebaseSystem.LogEvent("level_selection_market_event");

            gameController.ToMarketState();
	    }

        public void OnPlayButtonClickEvent(LevelID levelID)
        {
            FirebaseSystem.LogEvent("level_selection_event", "level_index", levelID.ToString());

            // The level id and world must be set before the state change, because LevelState.Enter
            // passes game.level straight to the level loader.
            game.level.id = levelID;
            game.level.SetLevelWorld(levelID);

            gameController.ToLevelState();
        }

        protected override void AddListeners()
        {
            LevelSelectionScreenController.MarketButtonClickEvent += OnMarketButtonClickEvent;
            LevelSelectionScreenController.SettingsButtonClickEvent += OnSettingsButtonClickEvent;
            LevelSelectionScreenController.ReturnButtonClickEvent += OnReturnButtonClickEvent;
            LevelSelectedPanelController.PlayButtonClickEvent += OnPlayButtonClickEvent;
        }

        protected override void RemoveListeners()
        {
            LevelSelectionScreenController.MarketButtonClickEvent -= OnMarketButtonClickEvent;
            LevelSelectionScreenController.SettingsButtonClickEvent -= OnSettingsButtonClickEvent;
            LevelSelectionScreenController.ReturnButtonClickEvent -= OnReturnButtonClickEvent;
            LevelSelectedPanelController.PlayButtonClickEvent -= OnPlayButtonClickEvent;
        }
	}

	public class LevelState : BaseState
	{
		/// <summary>
		/// Loading is handed to LevelController with the shared catalog, level, player and content
		/// data, so these must already be filled.
		/// </summary>
		public override void Enter()
		{
			base.Enter();

		    levelController.ToLevelLoadState(game.catalog, game.level, game.player, game.contentData);

            moreGamesPanelController.Hide();
		}

		public override void Exit()
		{
			base.Exit();

            levelScreenController.Hide();
		}

		/// <summary>
		/// Menu music is started only for Return, because Replay and Continue stay in play.
		/// </summary>
		public void OnLevelEndEvent()
		{
            if (game.level.levelEndMode == LevelEndMode.Return)
            {
                SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("Menus", AudioLayer.Music, true);
            }

		    ToNextState();
		}

		/// <summary>
		/// The level's end mode chooses the next step. Return goes to the title, Replay restarts
		/// through LevelController without leaving this state, and Continue raises the level id and
		/// asks for LevelState again. Any other mode leads to no transition.
		/// </summary>
		public void ToNextState()
		{
		    switch (game.level.levelEndMode)
		    {
                case LevelEndMode.Return:
                    gameController.ToTitleState();
                    break;
		        case LevelEndMode.Replay:
		            levelController.ToLevelStartState();
		            break;
                case LevelEndMode.Continue:
                    game.level.IncreaseLevelID();
                    gameController.ToLevelState();
                    break;
            }
		}

		protected override void AddListeners()
		{
			LevelController.LevelEndEvent += OnLevelEndEvent;
		}

		protected override void RemoveListeners()
		{
			LevelController.LevelEndEvent -= OnLevelEndEvent;
		}
	}

	/// <summary>
	/// First state entered. It sets up analytics and ads, then picks the start-up path from
	/// Config's launch mode.
	/// </summary>
	public class LocalInitState : BaseState
	{
		public override void Enter()
		{
			base.Enter();
				
			initScreenController.Show();

            Singleton<FirebaseSystem>.Instance.Init();

			SingletonMonoBehaviour<AdSystem>.Instance.Init(SingletonScriptableObject<Config>.Instance.AdSystemAppID);
	        
			ToLaunchMode();
		}

		public void ToLaunchMode()
		{
			// A launch mode other than Production or Test changes no state and leaves the init
			// screen showing.
			switch (SingletonScriptableObject<Config>.Instance.launchMode)
			{
				case LaunchMode.Production:
					// In production a connection check runs first; login is tried only if it
					// succeeds, and otherwise the no-connection screen opens.
					StartCoroutine(NoConnectionRoutine(GuestLogin, gameController.ToNoConnectionState));
					break;
				case LaunchMode.Test:
					ToTestMode();
					break;
			}
		}

	    public override void Exit()
		{
			base.Exit();

			initScreenController.Hide();
		}

	    /// <summary>
	    /// Requests a fixed web address and yields until the request ends. A null error counts as
	    /// connected, and the using block frees the request after the chosen callback returns.
	    /// </summary>
	    private IEnumerator NoConnectionRoutine(Action OnSuccess, Action OnError)
	    {
	        using (WWW www = new WWW("https://google.com/"))
	        {
	            yield return www;

	            if (www.error == null)
	            {
	                OnSuccess();
	            }
	            else
	            {
	                OnError();
	            }
	        }
	    }

	    /// <summary>
	    /// Logs in with the configured device id; data loading starts only after a successful
	    /// login, and a failure is logged and offers to try again, as a lost connection does.
	    /// </summary>
	    private void GuestLogin()
	    {
	        LoginService.LoginWithCustomID(SingletonScriptableObject<Config>.Instance.deviceID)
	            .Then(() => { gameController.ToDataInitState(); })
	            .Catch(ex =>
	            {
	                Debug.LogException(ex);
	                gameController.ToNoConnectionState();
	            });

	        // The event is logged as soon as the login starts, not after it finishes.
	        FirebaseSystem.LogEvent("guest_login");
        }

        /// <summary>
        /// Test mode fills the level from Config's test data and enters LevelState directly,
        /// skipping the connection check, login and the data and player init states.
        /// </summary>
        private void ToTestMode()
		{
		    game.level.worldType = SingletonScriptableObject<Config>.Instance.testLevelData.worldType;
		    game.level.id = SingletonScriptableObject<Config>.Instance.testLevelData.id;
		    game.level.vehicleID = SingletonScriptableObject<Config>.Instance.testLevelData.vehicleID;

		    gameController.ToLevelState();
		}
	}

    /// <summary>
    /// Can be entered from the title or level selection screens; leaving it returns through the
    /// state machine's ToPreviousState.
    /// </summary>
    public class MarketState : BaseState
    {
        public override void Enter()
        {
            base.Enter();

            marketScreenController.Show(game.catalog, game.player);
            moreGamesPanelController.Show();
        }

        public override void Exit()
        {
            base.Exit();

            marketScreenController.Hide();
        }

        /// <summary>
        /// An interstitial is shown on leaving the shop only if nothing was bought this session
        /// and ads were not removed.
        /// </summary>
        public void OnReturnButtonClickEvent()
        {
            if (!game.level.session.hasMadePurchase && !game.player.playerData.noAds)
            {
                SingletonMonoBehaviour<AdSystem>.Instance.ShowInterstitialVideo();
            }

            gameController.ToPreviousState();
        }

        /// <summary>
        /// Called by the store for completed real-money purchases, identified by IAP item id.
        /// </summary>
        public void OnProcessPurchaseEvent(string iapItemID)
        {
            FirebaseSystem.LogEvent("market_purchase_event", "itemID", iapItemID);

            CatalogIAPItem IAPItem = game.catalog.GetIAPItemByID(iapItemID);

            // Loot-box purchases get no pop-up, no session update and no sound here.
            if (IAPItem.type == IAPItemType.LootBox)
            {
                return;
            }

            ShowItemPurchasePopUp(IAPItem);

            ApplyMarketPurchaseSystem(IAPItem);

            SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("OnPurchase", AudioLayer.UI, false);
        }

        /// <summary>
        /// Handles catalog items bought inside the game. It logs the same analytics event name as
        /// store purchases and then follows the same steps.
        /// </summary>
        public void OnBuyButtonClickEvent(CatalogItem catalogItem)
        {
            FirebaseSystem.LogEvent("market_purchase_event", "itemID", catalogItem.id);

            ShowItemPurchasePopUp(catalogItem);

            ApplyMarketPurchaseSystem(catalogItem);

            SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("OnPurchase", AudioLayer.UI, false);
        }

        public void OnRewardedVideoButtonClickEvent()
        {
            FirebaseSystem.LogEvent("market_rewarded_video_event");

            SingletonMonoBehaviour<AdSystem>.Instance.ShowRewardedVideo(OnRewardedVideoCompleted);
        }

        /// <summary>
        /// Opens the premium loot-box panel instead of buying directly.
        /// </summary>
        public void OnPremiumLootBoxButtonClickEvent()
        {
            FirebaseSystem.LogEvent("market_premium_loot_box_event");

            ShowPremiumLootBoxPanelController();
        }

        public void OnRestorePurchasesButtonClickEvent()
        {
            FirebaseSystem.LogEvent("market_restore_purchases_event");

            // The restore result is only logged.
            IAPSystem.Instance.RestorePurchases()
                .Then(Debug.LogWarning)
                .Catch(Debug.LogException);
        }

        protected override void AddListeners()
        {
            MarketScreenController.ReturnButtonClickEvent += OnReturnButtonClickEvent;
            MarketScreenController.RewardedVideoButtonClickEvent += OnRewardedVideoButtonClickEvent;
            MarketScreenController.PremiumLootBoxButtonClickEvent += OnPremiumLootBoxButtonClickEvent;
            MarketItemPanelController.BuyButtonClickEvent += OnBuyButtonClickEvent;
            IAPSystem.ProcessPurchaseEvent += OnProcessPurchaseEvent;
            MarketPanelsController.RestorePurchasesButtonClickEvent += OnRestorePurchasesButtonClickEvent;
        }

        protected override void RemoveListeners()
        {
            MarketScreenController.ReturnButtonClickEvent -= OnReturnButtonClickEvent;
            MarketScreenController.RewardedVideoButtonClickEvent -= OnRewardedVideoButtonClickEvent;
            MarketScreenController.PremiumLootBoxButtonClickEvent -= OnPremiumLootBoxButtonClickEvent;
            MarketItemPanelController.BuyButtonClickEvent -= OnBuyButtonClickEvent;
            IAPSystem.ProcessPurchaseEvent -= OnProcessPurchaseEvent;
            MarketPanelsController.RestorePurchasesButtonClickEvent -= OnRestorePurchasesButtonClickEvent;
        }

        /// <summary>
        /// Passes the loot-box IAP item, all premium prizes and the shared data. When the panel
        /// calls back, the shop is shown again and the player's currencies and inventory are
        /// reloaded.
        /// </summary>
        private void ShowPremiumLootBoxPanelController()
        {
            premiumLootBoxPanelController.Show(
                game.catalog.GetIAPItemByID(LootBoxID.rc_chase_loot_box_01.ToString()),
                game.catalog.GetPrizesByType(PrizeType.Premium),
                game.catalog,
                game.player,
                game.level,
                () =>
                {
                    marketScreenController.Show(game.catalog, game.player);
                    RefreshPlayerProfile();
                });
        }

        /// <summary>
        /// ShowItemPurchasePopUp is called before this, but it checks the session inside the pop-up
        /// callback, so it sees these counters as they stand when that callback runs.
        /// </summary>
        private void ApplyMarketPurchaseSystem(CatalogItem catalogItem)
        {
            // This flag suppresses the interstitial when leaving the shop and counts toward the
            // rate-us check.
            game.level.session.hasMadePurchase = true;

            if (catalogItem.itemClass == ItemClass.PowerUp)
            {
                game.level.session.powerUpPurchases++;
            }

            // The shop is shown again only after the purchase is applied, so it reflects the
            // updated player; a failure is only logged.
            MarketPurchaseSystem.Apply(catalogItem, game.player)
                .Then(() => { marketScreenController.Show(game.catalog, game.player); })
                .Catch(Debug.LogException);
        }

        /// <summary>
        /// Copies only inventory, coins and grims into the current player so other local player
        /// data is kept; the shop, which holds the currencies it was shown with, is shown again.
        /// </summary>
        private void RefreshPlayerProfile()
        {
            PlayerService.GetPlayer()
                .Then(player =>
                {
                    game.player.inventory = player.inventory;
                    game.player.coins = player.coins;
                    game.player.grims = player.grims;
                    marketScreenController.Show(game.catalog, game.player);
                })
                .Catch(Debug.LogException);
        }
    }

    /// <summary>
    /// Try again restarts from LocalInitState, so analytics and ad setup, the connection check and
    /// login all run again.
    /// </summary>
    public class NoConnectionState : BaseState
    {
        public override void Enter()
        {
            base.Enter();

            noConnectionScreenController.Show();
        }

        public override void Exit()
        {
            base.Exit();

            noConnectionScreenController.Hide();
        }

        public void OnTryAgainButtonClickEvent()
        {
            gameController.ToLocalInitState();
        }

        protected override void AddListeners()
        {
            NoConnectionScreenController.TryAgainButtonClickEvent += OnTryAgainButtonClickEvent;
        }

        protected override void RemoveListeners()
        {
            NoConnectionScreenController.TryAgainButtonClickEvent -= OnTryAgainButtonClickEvent;
        }
    }


    /// <summary>
    /// Grants starting inventory if needed, records the session, prepares the UI panels and then
    /// opens the title.
    /// </summary>
    public class PlayerInitState : BaseState
    {
        public override void Enter()
        {
            base.Enter();

            initScreenController.Show();

            ApplyInitialInventorySystem();
        }

        public override void Exit()
        {
            base.Exit();

            initScreenController.Hide();
        }

        /// <summary>
        /// This runs after every path through ApplyInitialInventorySystem, so the session count, UI
        /// setup and move to the title happen whether or not inventory was granted.
        /// </summary>
        public void ToNextScreen()
        {
            IncreasePlayerTotalPlaysAmount();

            InitUI();

            gameController.ToTitleState();
        }

        private void ApplyInitialInventorySystem()
        {
            if (InitialInventorySystem.CanApply(game.player.inventory))
            {
                // Done follows Catch, so a failure is logged as a warning and start-up still moves
                // on with the inventory unchanged.
                InitialInventorySystem.Apply(game.player)
                    .Then(inventory => game.player.inventory = inventory)
                    .Catch(error => { Debug.LogWarning(error.Message); })
                    .Done(inventory =>
                    {
                        ToNextScreen();
                    });
            }
            else
            {
                ToNextScreen();
            }
        }

        private void IncreasePlayerTotalPlaysAmount()
        {
            // The session count is raised locally and saved; the result of the save call is not
            // awaited.
            game.player.playerData.analyticsData.totalSessions++;

            PlayerDataService.SetPlayerData(game.player.playerData);
        }

        private void InitUI()
        {
            // Neither the banner nor the interstitial is shown once ads are removed.
            if (!game.player.playerData.noAds)
            {
                SingletonMonoBehaviour<AdSystem>.Instance.ShowBanner();

	            SingletonMonoBehaviour<AdSystem>.Instance.ShowInterstitialVideo();
            }
			
	        // These panels read publisher and content data loaded in DataInitState.
	        levelLoadScreenController.Init(game.contentData);

	        moreGamesPanelController.Init(game.publisherData.moreGamesPanelData);

            crossPromoPanelController.Init(game.publisherData.crossPromoPanelData);

	        rateUsPanelController.Init(game.publisherData, game.player.playerData);

			// Each time the settings panel runs this callback, Config's current settings are
			// copied into player data and saved.
			settingsPanelController.Init(() =>
	        {
				game.player.playerData.settingsData = SingletonScriptableObject<Config>.Instance.settingsData;

				PlayerDataService.SetPlayerData(game.player.playerData);
			});
        }
    }

    /// <summary>
    /// Menu hub entered after start-up and when a level returns. It can open vehicle selection, the
    /// shop, settings, external links or a rewarded video.
    /// </summary>
    public class TitleState : BaseState
    {
        public override void Enter()
        {
            base.Enter();

            titleScreenController.Show();

            moreGamesPanelController.Show();
			
            // Music is requested on every entry, including when returning from a level where
            // LevelState also started it.
            SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("Menus", AudioLayer.Music, false);
	        
			// Runs before the promo panels, so the game scene is made active again when returning
			// from a loaded level.
			SetActiveScene();

            ShowPromoPanels();
        }

        public override void Exit()
        {
            base.Exit();

            titleScreenController.Hide();
        }

        public void OnPlayButtonClickEvent()
        {
            gameController.ToVehicleSelectionState();
        }

	    public void OnSettingsButtonClickEvent()
	    {
            settingsPanelController.Show();
	    }

	    public void OnRateUsButtonClickEvent()
        {
            FirebaseSystem.LogEvent("title_rate_us_event");

            Application.OpenURL(game.publisherData.storeURL);
        }

        public void OnFacebookButtonClickEvent()
        {
            FirebaseSystem.LogEvent("title_facebook_event");

            Application.OpenURL(game.publisherData.facebookURL);
        }

        public void OnExtraCoinsButtonClickEvent()
        {
            FirebaseSystem.LogEvent("title_rewarded_video_event");

            SingletonMonoBehaviour<AdSystem>.Instance.ShowRewardedVideo(OnRewardedVideoCompleted);
        }

        public void OnMarketButtonClickEvent()
        {
            FirebaseSystem.LogEvent("title_iap_market_event");

            gameController.ToMarketState();
        }

        protected override void AddListeners()
        {
            TitleScreenController.PlayButtonClickEvent += OnPlayButtonClickEvent;
            TitleScreenController.SettingsButtonClickEvent += OnSettingsButtonClickEvent;
            TitleScreenController.RateUsButtonClickEvent += OnRateUsButtonClickEvent;
            TitleScreenController.FacebookButtonClickEvent += OnFacebookButtonClickEvent;
            TitleScreenController.ExtraCoinsButtonClickEvent += OnExtraCoinsButtonClickEvent;
            TitleScreenController.MarketButtonClickEvent += OnMarketButtonClickEvent;
        }

        protected override void RemoveListeners()
        {
            TitleScreenController.PlayButtonClickEvent -= OnPlayButtonClickEvent;
            TitleScreenController.SettingsButtonClickEvent -= OnSettingsButtonClickEvent;
            TitleScreenController.RateUsButtonClickEvent -= OnRateUsButtonClickEvent;
            TitleScreenController.FacebookButtonClickEvent -= OnFacebookButtonClickEvent;
            TitleScreenController.ExtraCoinsButtonClickEvent -= OnExtraCoinsButtonClickEvent;
            TitleScreenController.MarketButtonClickEvent -= OnMarketButtonClickEvent;
        }

        /// <summary>
        /// Only one promo opens per entry, and the rate-us panel takes priority when it has a
        /// pending prompt.
        /// </summary>
        private void ShowPromoPanels()
        {
            if (rateUsPanelController.HasEventPrompt)
            {
                rateUsPanelController.Show();
            }
            else
            {
                crossPromoPanelController.Show(game.player.playerData.analyticsData, game.level.session);
            }
        }

	    /// <summary>
	    /// Does nothing until a world and stage have been loaded, for example on the first entry
	    /// after start-up.
	    /// </summary>
	    private void SetActiveScene()
		{
			if (levelController.worldController == null || levelController.CurrentStageController == null)
			{
				return;
			}

			SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex((int)Scenes.Game));
		}
    }
}
