/*
 * Runs one level's lifecycle as a state machine. LevelController holds the scene's controllers
 * plus the catalog, level, player and content data, and each To…State method switches to one of
 * the state components that share its GameObject. ToLevelLoadState must come first, because every
 * state reads that data through BaseState. LevelLoadState loads the world scene and waits for
 * RegisterWorldController. LevelStartState then prepares the play and runs a countdown that hands
 * control to TotemsState. The game-over and level-complete states end the level through
 * InvokeLevelEndEvent, which exits the current state, hides the world and raises LevelEndEvent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using LevelStates;

public class LevelController : SingletonStateMachine<LevelController>
{
    public delegate void LevelEndEventHandler();
    /// <summary>
    /// The empty lambda means LevelEndEvent() in InvokeLevelEndEvent never throws a
    /// NullReferenceException when nobody has subscribed.
    /// </summary>
    public static event LevelEndEventHandler LevelEndEvent = () => { };

    public ViewController viewController;
    public SkidmarksController skidmarksController;
    public DirectionalArrowsController directionalArrowsController;
    public VehiclesController vehiclesController;
    public AIVehiclesController aiVehiclesController;

    /// <summary>
    /// These are filled at runtime rather than in the inspector: worldController by
    /// Register/UnRegisterWorldController, the rest by ToLevelLoadState.
    /// </summary>
    [HideInInspector] public WorldController worldController;
    [HideInInspector] public Catalog catalog;
    [HideInInspector] public Level level;
    [HideInInspector] public Player player;
    [HideInInspector] public ContentData contentData;

    /// <summary>
    /// With a positive worldType the level id is wrapped by worldType times the per-world stage
    /// count; otherwise the id is used directly. For example, with a stage count of 10, worldType 2
    /// and id 23, the index is 23 % 20 = 3. This throws while worldController is null, such as
    /// during a scene load.
    /// </summary>
    public StageController CurrentStageController => worldController.stageControllers[level.worldType > 0 ? (int)level.id % ((int)level.worldType * Config.TotalWorldStageAmount) : (int)level.id];

    public void Init()
    {
        aiVehiclesController.Init();
    }

    public void ToLevelLoadState(Catalog catalog, Level level, Player player, ContentData contentData)
    {
        this.catalog = catalog;
        this.level = level;
        this.player = player;
        this.contentData = contentData;

        // The tutorial is chosen only when this is both the player's first analytics session and
        // the level's first play.
        if (player.playerData.analyticsData.IsFirstSession && level.session.IsFirstPlay)
            ChangeState<TutorialState>();
        else
            ChangeState<LevelLoadState>();
    }

    public void ToLevelStartState()
    {
        ChangeState<LevelStartState>();
    }

    public void ToTotemsState()
    {
        ChangeState<TotemsState>();
    }

    public void ToReturnToBaseState()
    {
        ChangeState<ReturnToBaseState>();
    }

    public void ToRespawnState()
    {
        ChangeState<RespawnState>();
    }

    public void ToReLifeState()
    {
        ChangeState<ReLifeState>();
    }

    public void ToPauseState()
    {
        ChangeState<PauseState>();
    }

    public void ToContinueState()
    {
        ChangeState<ContinueState>();
    }

    public void ToLevelCompleteState()
    {
        ChangeState<LevelCompleteState>();
    }

    public void ToGameOverState()
    {
        ChangeState<GameOverState>();
    }

    /// <summary>
    /// The end mode is written before the event fires, so subscribers can read level.levelEndMode.
    /// The current state's Exit is called directly, not through ChangeState, so its screens are
    /// hidden before the world is.
    /// </summary>
    public void InvokeLevelEndEvent(LevelEndMode levelEndMode)
    {
        level.levelEndMode = levelEndMode;
        CurrentState.Exit();
        worldController.Hide();
        LevelEndEvent();
    }

    /// <summary>
    /// LevelLoadState.LoadSceneRoutine polls worldController until this call sets it.
    /// UnRegisterWorldController clears it before old scenes are unloaded, so that poll waits for
    /// the new world's controller.
    /// </summary>
    public void RegisterWorldController(WorldController worldController)
    {
        this.worldController = worldController;
    }

    public void UnRegisterWorldController()
    {
        worldController = null;
    }
}

namespace LevelStates
{
    /// <summary>
    /// Shared base for every level state. Awake caches controllers from the LevelController on the
    /// same GameObject. The data properties read through to LevelController on each access, so they
    /// always reflect the latest ToLevelLoadState call.
    /// </summary>
    public class BaseState : State
    {
        const int TOTAL_COUNT = 3;

        protected LevelController levelController;
        protected SkidmarksController skidmarksController;
        protected DirectionalArrowsController directionalArrowsController;
        protected VehiclesController vehiclesController;
        protected AIVehiclesController aiVehiclesController;
        protected LevelScreenController levelScreenController;
        protected GameOverScreenController gameOverScreenController;
        protected PauseScreenController pauseScreenController;
        protected LevelCompleteScreenController levelCompleteScreenController;
        protected LevelLoadScreenController levelLoadScreenController;
        protected TutorialScreenController tutorialScreenController;
        protected BaseMonoBehaviour loaderController;
        protected SettingsPanelController settingsPanelController;
        protected PremiumLootBoxPanelController premiumLootBoxPanelController;
        protected BaseMonoBehaviour vignettePanelController;

        int count;
        protected Catalog catalog => levelController.catalog;
        protected Level level => levelController.level;
        protected Player player => levelController.player;
        protected ContentData contentData => levelController.contentData;
        protected WorldController worldController => levelController.worldController;
        protected StageController currentStageController => levelController.CurrentStageController;

        /// <summary>
        /// Requires a LevelController on this GameObject with its viewController assigned;
        /// otherwise these lookups throw.
        /// </summary>
        void Awake()
        {
            levelController = GetComponent<LevelController>();
            skidmarksController = levelController.skidmarksController;
            directionalArrowsController = levelController.directionalArrowsController;
            vehiclesController = levelController.vehiclesController;
            aiVehiclesController = levelController.aiVehiclesController;
            levelScreenController = levelController.viewController.levelScreenController;
            gameOverScreenController = levelController.viewController.gameOverScreenController;
            pauseScreenController = levelController.viewController.pauseScreenController;
            levelCompleteScreenController = levelController.viewController.levelCompleteScreenController;
            levelLoadScreenController = levelController.viewController.levelLoadScreenController;
            tutorialScreenController = levelController.viewController.tutorialScreenController;
            loaderController = levelController.viewController.loaderController;
            settingsPanelController = levelController.viewController.settingsPanelController;
            premiumLootBoxPanelController = levelController.viewController.premiumLootBoxPanelController;
            vignettePanelController = levelController.viewController.vignettePanelController;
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
        /// Shows 3 and plays a tick, then loops with 0.6 s waits. The loop shows 2, 1, 0, -1 and
        /// -2, five steps of about 3 s in all, and then switches to TotemsState. Tick audio plays
        /// only for counts of 0 or more.
        /// </summary>
        protected IEnumerator CountdownRoutine()
        {
            count = TOTAL_COUNT;

            levelScreenController.ShowCountdownText(count);

            AudioSystem.Instance.PlayAudioClip("Countdown", AudioLayer.Gameplay, false);

            // The loop condition is checked before each decrement, so it runs for counts 2, 1, 0,
            // -1 and -2. It ends once count reaches -2.
            while (count >= -1)
            {
                count--;
                yield return new WaitForSeconds(.6f);
                levelScreenController.ShowCountdownText(count);

                if (count >= 0)
                    AudioSystem.Instance.PlayAudioClip("Countdown", AudioLayer.Gameplay, false);

                // Player control starts at zero: the vehicle becomes active, the stage data is
                // initialised and arrows point at the totems still inactive. TotemsState follows
                // two 0.6 s steps later.
                if (count == 0)
                {
                    AudioSystem.Instance.PlayAudioClip("Countdown0", AudioLayer.Gameplay, false);
                    levelScreenController.ShowInputPanel();
                    levelScreenController.ShowPowerUpsPanel(PanelState.Active);
                    levelController.vehiclesController.CurrentVehicleController.ToActiveState();
                    currentStageController.stageData.Init();
                    levelController.directionalArrowsController.Show(levelController.CurrentStageController.InactiveTotems);
                    GameplaySFXSystem.Play();
                }
            }

            levelController.ToTotemsState();
        }

        /// <summary>
        /// Freezes play without leaving the scene: the vehicle goes idle and the arrows, input,
        /// power-ups and AI vehicles are hidden.
        /// </summary>
        protected void DisableLevel()
        {
            levelController.vehiclesController.CurrentVehicleController.ToIdleState();
            levelController.directionalArrowsController.Hide();
            levelScreenController.HideInputPanel();
            levelScreenController.HidePowerUpsPanel();
            aiVehiclesController.Hide();
        }

    }

    /// <summary>
    /// Shown when a play fails. It stops gameplay, shows the result screen and logs the failure
    /// type as an integer.
    /// </summary>
    public class GameOverState : BaseState
    {
        public override void Enter()
        {
            base.Enter();
            DisableLevel();
            gameOverScreenController.Show(level.play);
            AudioSystem.Instance.PlayAudioClip("GameOver", AudioLayer.Gameplay, true);
            AudioSystem.Instance.StopAudioLayer(AudioLayer.Music);
            FirebaseSystem.LogEvent("game_over_event", "game_over_type", (int)level.play.gameOverType);
        }

        public override void Exit()
        {
            base.Exit();
            gameOverScreenController.Hide();
        }

        /// <summary>
        /// The interstitial is requested only for players without noAds. The level ends right after
        /// that request, without waiting for the ad.
        /// </summary>
        public void OnReplayButtonClickEvent()
        {
            FirebaseSystem.LogEvent("game_over_replay_event");
            if (!player.playerData.noAds)
                AdSystem.Instance.ShowInterstitialVideo();
            levelController.InvokeLevelEndEvent(LevelEndMode.Replay);
        }

        public void OnReturnButtonClickEvent()
        {
            FirebaseSystem.LogEvent("game_over_return_event");
            if (!player.playerData.noAds)
                AdSystem.Instance.ShowInterstitialVideo();
            levelController.InvokeLevelEndEvent(LevelEndMode.Return);
        }

        /// <summary>
        /// OnRewardedVideoCompleted runs only if the ad reports completion. No failure callback is
        /// given.
        /// </summary>
        public void OnExtraLifeButtonClickEvent()
        {
            FirebaseSystem.LogEvent("game_over_extra_life_event");
            AdSystem.Instance.ShowRewardedVideo(OnRewardedVideoCompleted, null);
        }

        /// <summary>
        /// Grants one extra life. A Death game-over respawns through RespawnState; any other type
        /// moves the vehicle back onto the navmesh through ReLifeState.
        /// </summary>
        public void OnRewardedVideoCompleted()
        {
            level.play.lives.IncreaseValue(1);

            if (level.play.gameOverType == GameOverType.Death)
                levelController.ToRespawnState();
            else
                levelController.ToReLifeState();
        }

        /// <summary>
        /// These handlers are attached to static events, so the subscriptions outlive this
        /// component unless RemoveListeners detaches the same three.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            GameOverScreenController.ReplayButtonClickEvent += OnReplayButtonClickEvent;
            GameOverScreenController.ReturnButtonClickEvent += OnReturnButtonClickEvent;
            GameOverScreenController.ExtraLifeButtonClickEvent += OnExtraLifeButtonClickEvent;
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            GameOverScreenController.ReplayButtonClickEvent -= OnReplayButtonClickEvent;
            GameOverScreenController.ReturnButtonClickEvent -= OnReturnButtonClickEvent;
            GameOverScreenController.ExtraLifeButtonClickEvent -= OnExtraLifeButtonClickEvent;
        }
    }

    /// <summary>
    /// Shown when a level is won. Enter applies progression, prize, grims and chest rewards. Later
    /// button handlers offer replay, return, continue, the chest prize, a doubled prize through an
    /// ad, and a premium loot box.
    /// </summary>
    public class LevelCompleteState : BaseState
    {
        /// <summary>
        /// Set asynchronously in ApplyLevelCompleteChestSystem. The chest button is shown only
        /// after the assignment, so OnChestButtonClickEvent can read it.
        /// </summary>
        Item chestPrize;

        public override void Enter()
        {
            base.Enter();

            levelCompleteScreenController.Show(player, level.play);
            levelScreenController.Hide();
            AudioSystem.Instance.PlayAudioClip("LevelComplete", AudioLayer.Music, true);

            ApplyLevelCompleteSystems();
        }

        public override void Exit()
        {
            base.Exit();
            levelCompleteScreenController.Hide();
        }

        public void OnReturnButtonClickEvent()
        {
            FirebaseSystem.LogEvent("level_complete_return_event");
            if (!player.playerData.noAds)
                AdSystem.Instance.ShowInterstitialVideo();
            levelController.InvokeLevelEndEvent(LevelEndMode.Return);
        }

        public void OnReplayButtonClickEvent()
        {
            FirebaseSystem.LogEvent("level_complete_replay_event");
            if (!player.playerData.noAds)
                AdSystem.Instance.ShowInterstitialVideo();
            levelController.InvokeLevelEndEvent(LevelEndMode.Replay);
        }

        public void OnContinueButtonClickEvent()
        {
            FirebaseSystem.LogEvent("level_complete_continue_event");
            if (!player.playerData.noAds)
                AdSystem.Instance.ShowInterstitialVideo();
            levelController.InvokeLevelEndEvent(LevelEndMode.Continue);
        }

        /// <summary>
        /// Shows the prize matching the stored chest item and applies it to the player. Failures of
        /// the asynchronous apply are only logged.
        /// </summary>
        public void OnChestButtonClickEvent()
        {
            FirebaseSystem.LogEvent("level_complete_chest_event");

            CatalogPrize prize = catalog.GetPrizeByID(chestPrize.id);
            levelCompleteScreenController.ShowChestPanelController(prize);
            AudioSystem.Instance.PlayAudioClip("OnPrize", AudioLayer.UI, false);
            PrizeConsumptionSystem.Apply(chestPrize, player, catalog).Catch(Debug.LogException);
        }

        /// <summary>
        /// After a completed rewarded ad, OnRewardedVideoCompleted grants the world's
        /// level-complete prize a second time.
        /// </summary>
        public void OnDoublePrizeButtonClickEvent()
        {
            FirebaseSystem.LogEvent("level_complete_double_prize_event");
            AdSystem.Instance.ShowRewardedVideo(OnRewardedVideoCompleted, null);
        }

        /// <summary>
        /// The button is hidden first so the panel cannot be opened again from it.
        /// </summary>
        public void OnPremiumLootBoxButtonClickEvent()
        {
            FirebaseSystem.LogEvent("level_complete_premium_loot_box_event");
            levelCompleteScreenController.HidePremiumLootBoxButton();
            ShowPremiumLootBoxPanelController();
        }

        public void OnRewardedVideoCompleted()
        {
            // The prize id is the world type's text followed by the PrizeID name, the same key
            // ApplyLevelCompletePrizeSystem uses.
            CatalogPrize prize = catalog.GetPrizeByID(level.worldType + PrizeID.LevelCompletePrize.ToString());
            LevelCompletePrizeSystem.Apply(prize, player);
        }


        protected override void AddListeners()
        {
            base.AddListeners();
            LevelCompleteScreenController.ReturnButtonClickEvent += OnReturnButtonClickEvent;
            LevelCompleteScreenController.ReplayButtonClickEvent += OnReplayButtonClickEvent;
            LevelCompleteScreenController.ContinueButtonClickEvent += OnContinueButtonClickEvent;
            LevelCompleteScreenController.ChestButtonClickEvent += OnChestButtonClickEvent;
            LevelCompletePrizePanelController.DoublePrizeButtonClickEvent += OnDoublePrizeButtonClickEvent;
            LevelCompleteScreenController.PremiumLootBoxButtonClickEvent += OnPremiumLootBoxButtonClickEvent;
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            LevelCompleteScreenController.ReturnButtonClickEvent -= OnReturnButtonClickEvent;
            LevelCompleteScreenController.ContinueButtonClickEvent -= OnContinueButtonClickEvent;
            LevelCompleteScreenController.ReplayButtonClickEvent -= OnReplayButtonClickEvent;
            LevelCompleteScreenController.ChestButtonClickEvent -= OnChestButtonClickEvent;
            LevelCompletePrizePanelController.DoublePrizeButtonClickEvent -= OnDoublePrizeButtonClickEvent;
            LevelCompleteScreenController.PremiumLootBoxButtonClickEvent -= OnPremiumLootBoxButtonClickEvent;
        }

        /// <summary>
        /// The stored level data is read before LevelCompleteSystem computes the new result, so
        /// each CanApply can compare before and after. InitPlay stores data for this id at level
        /// start, so it is normally present here. Progression is saved first, then the prize, grims
        /// and chest rewards are checked in turn.
        /// </summary>
        void ApplyLevelCompleteSystems()
        {
            LevelData previousLevelData = player.playerData.progressionData.GetLevelDataByLevelID(level.id);
            LevelData currentLevelData = LevelCompleteSystem.Apply(level.play, previousLevelData);

            ApplyLevelCompleteProgressionSystem(previousLevelData, currentLevelData);
            ApplyLevelCompletePrizeSystem(previousLevelData, currentLevelData);
            ApplyLevelCompleteGrimsSystem(previousLevelData, currentLevelData);
            ApplyLevelCompleteChestSystem(previousLevelData, currentLevelData);
        }

        /// <summary>
        /// Stores the new level data and saves the player. On failure it logs the exception and
        /// issues the save once more.
        /// </summary>
        void ApplyLevelCompleteProgressionSystem(LevelData previousLevelData, LevelData currentLevelData)
        {
            player.playerData.progressionData.SetLevelData(currentLevelData);
            PlayerDataService.SetPlayerData(player.playerData)
            .Catch(exception =>
            {
                Debug.LogException(exception);
                PlayerDataService.SetPlayerData(player.playerData);
            });
        }

        /// <summary>
        /// Grants the world's level-complete prize only when the before/after comparison allows it,
        /// and shows the currency gained.
        /// </summary>
        void ApplyLevelCompletePrizeSystem(LevelData previousLevelData, LevelData currentLevelData)
        {
            if (LevelCompletePrizeSystem.CanApply(previousLevelData, currentLevelData))
            {
                CatalogPrize prize = catalog.GetPrizeByID(level.worldType + PrizeID.LevelCompletePrize.ToString());

                LevelCompletePrizeSystem.Apply(prize, player);
                levelCompleteScreenController.ShowPrizePanelController(prize.currency);
                AudioSystem.Instance.PlayAudioClip("OnPrize", AudioLayer.UI, false);
            }
        }

        void ApplyLevelCompleteGrimsSystem(LevelData previousLevelData, LevelData currentLevelData)
        {
            if (LevelCompleteGrimsSystem.CanApply(previousLevelData, currentLevelData))
                LevelCompleteGrimsSystem.Apply(previousLevelData, currentLevelData, player);
        }

        /// <summary>
        /// Two chained async steps: buy the chest loot box, then roll the chest item. Navigation
        /// buttons are hidden once the purchase succeeds. The chest and premium buttons appear only
        /// after an item is stored. Failures at either step are only logged.
        /// </summary>
        void ApplyLevelCompleteChestSystem(LevelData previousLevelData, LevelData currentLevelData)
        {
            if (LevelCompleteChestSystem.CanApply(previousLevelData, currentLevelData))
            {
                LootBoxPurchaseSystem.Apply(LootBoxID.ChestLootBox.ToString(), player)
                .Then(() =>
                {
                    levelCompleteScreenController.HideNavigationButtonsPanel();
                    LevelCompleteChestSystem.Apply(player)
                    .Then(item =>
                    {
                        chestPrize = item;
                        levelCompleteScreenController.ShowChestButton();
                        levelCompleteScreenController.ShowPremiumLootBoxButton(catalog, player);
                    })
                    .Catch(Debug.LogException);
                })
                .Catch(Debug.LogException);
            }
        }

        /// <summary>
        /// Offers the premium loot-box purchase together with every premium-type prize as its
        /// possible contents.
        /// </summary>
        void ShowPremiumLootBoxPanelController()
        {
            premiumLootBoxPanelController.Show(catalog.GetIAPItemByID(LootBoxID.rc_chase_loot_box_01.ToString()),
                                               catalog.GetPrizesByType(PrizeType.Premium),
                                               catalog, player, level, null);
        }
    }

    /// <summary>
    /// Shows the load screen and brings in the level's world scene when it isn't already active. It
    /// then waits up to WAITING_SECS, or until the player skips, before starting the level.
    /// </summary>
    public class LevelLoadState : BaseState
    {
        bool skip;
        float WAITING_SECS = 3f;

        /// <summary>
        /// The world scene is named after level.worldType. If it is already active, as on a replay,
        /// loading is bypassed. skip is reset so a press from an earlier visit doesn't carry over.
        /// </summary>
        public override void Enter()
        {
            base.Enter();
            AudioSystem.Instance.PlayAudioClip(level.worldType.ToString(), AudioLayer.Music, false);
            loaderController.Show();
            levelLoadScreenController.Show();
            skip = false;

            if (SceneManager.GetActiveScene().name != level.worldType.ToString())
                StartCoroutine(LoadSceneRoutine());
            else
                StartCoroutine(SkipRoutine());
        }

        public override void Exit()
        {
            base.Exit();
            levelLoadScreenController.Hide();
        }

        public void OnSkipButtonClickEvent()
        {
            skip = true;
        }

        protected override void AddListeners()
        {
            LevelLoadScreenController.SkipButtonClickEvent += OnSkipButtonClickEvent;
        }

        protected override void RemoveListeners()
        {
            LevelLoadScreenController.SkipButtonClickEvent -= OnSkipButtonClickEvent;
        }

        /// <summary>
        /// With allowSceneActivation off, Unity holds progress at 0.9 until activation is allowed,
        /// so the first loop waits for the data to finish loading. The second loop waits until the
        /// new world has registered its controller. Only then is the scene made active and the skip
        /// timer started.
        /// </summary>
        IEnumerator LoadSceneRoutine()
        {
            UnloadPreviousScene();
            AsyncOperation async = SceneManager.LoadSceneAsync(level.worldType.ToString(), LoadSceneMode.Additive);
            async.allowSceneActivation = false;

            while (async.progress < 0.9f)
                yield return new WaitForSeconds(Time.deltaTime);

            async.allowSceneActivation = true;

            while (levelController.worldController == null)
                yield return new WaitForSeconds(Time.deltaTime);

            SceneManager.SetActiveScene(SceneManager.GetSceneByName(level.worldType.ToString()));
            StartCoroutine(SkipRoutine());
        }

        /// <summary>
        /// Waits until skip is pressed or WAITING_SECS passes. For example, starting at Time.time
        /// 10, it proceeds at 13 unless skipped earlier.
        /// </summary>
        IEnumerator SkipRoutine()
        {
            float initialTime = Time.time;

            levelLoadScreenController.ShowSkipButton();
            loaderController.Hide();

            while (!skip && (initialTime + WAITING_SECS > Time.time))
                yield return new WaitForSeconds(Time.deltaTime);

            levelController.ToLevelStartState();
        }

        /// <summary>
        /// Only acts when more than the main scene is loaded. The world controller is cleared
        /// first, so nothing uses the controller of a world being unloaded. Every scene whose name
        /// differs from SceneIndex.Main is then unloaded.
        /// </summary>
        void UnloadPreviousScene()
        {
            if (SceneManager.sceneCount > 1)
            {
                levelController.UnRegisterWorldController();
                for (int i = 0; i < SceneManager.sceneCount; i++)
                {
                    Scene scene = SceneManager.GetSceneAt(i);
                    if (scene.name != SceneIndex.Main.ToString())
                        SceneManager.UnloadSceneAsync(scene.name);
                }
            }
        }
    }

    /// <summary>
    /// Resumes play with a countdown after a short delay.
    /// </summary>
    public class ContinueState : BaseState
    {
        public override void Enter()
        {
            base.Enter();
            StartCoroutine(ContinueRoutine());
        }

        public override void Exit()
        {
            base.Exit();
            StopAllCoroutines();
        }

        /// <summary>
        /// StartCoroutine runs CountdownRoutine up to its first yield at once, so the 3 is shown
        /// before the vehicle is set idle. Exit's StopAllCoroutines also cancels that countdown.
        /// </summary>
        IEnumerator ContinueRoutine()
        {
            yield return new WaitForSeconds(.1f);
            StartCoroutine(CountdownRoutine());
            levelController.vehiclesController.CurrentVehicleController.ToIdleState();
        }
    }

    /// <summary>
    /// Prepares a fresh play: records the attempt, places the vehicle at the stage spawn point and
    /// shows the world and stage. It then points the camera and arrows at the vehicle and starts
    /// the countdown.
    /// </summary>
    public class LevelStartState : BaseState
    {
        public override void Enter()
        {
            base.Enter();
            // Runs first, because it initialises level.play from the current stage's totems before
            // the stage and screens are shown.
            InitPlay();

            level.session.totalPlays++;
            vehiclesController.SetVehicle(level.vehicleID);
            vehiclesController.CurrentVehicleController.ToIdleState(currentStageController.spawnPoint);
            worldController.Show();
            currentStageController.Show(player.playerData.progressionData.GetLevelDataByLevelID(level.id));
            directionalArrowsController.SetVehicle(levelController.vehiclesController.CurrentVehicleController.gameObject);
            skidmarksController.Reset();
            CameraController.Instance.ToFollowState(levelController.vehiclesController.CurrentVehicleController.transform);

            AudioSystem.Instance.PlayAudioClip(level.worldType.ToString(), AudioLayer.Music, false);

            levelScreenController.Show(level, player.inventory);
            StartCoroutine(CountdownRoutine());
        }

        /// <summary>
        /// Stops the countdown, so leaving early also cancels its switch to TotemsState.
        /// </summary>
        public override void Exit()
        {
            base.Exit();
            StopAllCoroutines();
        }

        /// <summary>
        /// Fetches this level's saved data, creating it on first play, and adds one attempt. It
        /// saves the player except in Test launch mode, without observing the save result, then
        /// initialises the play with the stage's totems and that data.
        /// </summary>
        void InitPlay()
        {
            LevelData levelData = player.playerData.progressionData.GetLevelDataByLevelID(level.id);

            if (levelData == null)
                levelData = new LevelData(level);

            levelData.attempts++;
            player.playerData.progressionData.SetLevelData(levelData);

            if (Config.Instance.launchMode != LaunchMode.Test)
                PlayerDataService.SetPlayerData(player.playerData);

            level.play.Init(levelController.CurrentStageController.TotemsData, levelData);
        }
    }

    /// <summary>
    /// Restarts after a non-death game over, from the nearest navmesh point rather than the stage
    /// start.
    /// </summary>
    public class ReLifeState : BaseState
    {
        const float MAX_SPAWNING_POINT_DISTANCE = 45f;

        public override void Enter()
        {
            base.Enter();
            vehiclesController.CurrentVehicleController.ToIdleState(GetVehicleSpawningPose(vehiclesController.CurrentVehicleController.transform));
            AudioSystem.Instance.PlayAudioClip(level.worldType.ToString(), AudioLayer.Music, false);
            StartCoroutine(CountdownRoutine());
        }

        public override void Exit()
        {
            base.Exit();
            StopAllCoroutines();
        }

        /// <summary>
        /// Finds the closest navmesh point within 45 units and faces the vehicle toward it on the
        /// yaw axis only, lifting it one unit. For example, a vehicle at (0,0,0) and a hit at
        /// (3,0,4) give a yaw of about 36.9° and a position of (3,1,4). With no hit it falls back
        /// to the stage spawn point.
        /// </summary>
        Pose GetVehicleSpawningPose(Transform vehicle)
        {
            Pose spawningPose = new Pose();
            UnityEngine.AI.NavMeshHit navMeshHit;

            if (UnityEngine.AI.NavMesh.SamplePosition(vehicle.position, out navMeshHit, MAX_SPAWNING_POINT_DISTANCE, UnityEngine.AI.NavMesh.AllAreas))
            {
                spawningPose.position = navMeshHit.position;
                spawningPose.rotation = new Vector3(0f, Quaternion.LookRotation(navMeshHit.position - vehicle.position).eulerAngles.y, 0f);
                spawningPose.position.y++;
            }
            else
            {
                spawningPose.rotation = currentStageController.spawnPoint.rotation.eulerAngles;
                spawningPose.position = currentStageController.spawnPoint.position;
            }

            return spawningPose;
        }
    }

    /// <summary>
    /// Restarts after a Death game over: the vehicle goes idle without a new pose, the world music
    /// restarts and the countdown runs.
    /// </summary>
    public class RespawnState : BaseState
    {
        public override void Enter()
        {
            base.Enter();
            vehiclesController.CurrentVehicleController.ToIdleState();
            AudioSystem.Instance.PlayAudioClip(level.worldType.ToString(), AudioLayer.Music, false);
            StartCoroutine(CountdownRoutine());
        }

        public override void Exit()
        {
            base.Exit();
            StopAllCoroutines();
        }
    }
}
