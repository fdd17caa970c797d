/*
 * Builds each scene in code and registers its builder under its scene index, so loading an index
 * runs that builder. The main builder makes the audio system, the other system objects and the
 * game controller, sets up the settings toggles, panel animations and the level map's parallax,
 * then fills vehicles, menus and level views. Only after those steps does it hide every panel the
 * view controller holds and give every button its click sound and bounce, so objects the fill
 * steps made are included.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The scenes a Unity build would hold, built in code: each builder makes the scene's objects
    /// with every serialized reference the code reads assigned.
    /// </summary>
    public static class SceneBuilders
    {
        /// <summary>
        /// Names of the sound clips the audio system holds; the world names follow them in
        /// BuildMain.
        /// </summary>
        private static readonly string[] audioClipNames =
        {
            "Countdown", "Countdown0", "GameOver", "LevelComplete", "Menus", "OnChestTrigger", "OnGrimTrigger",
            "OnPlayerCollision", "OnPowerUp", "OnPrize", "OnPurchase", "OnSlotMachineAnimation", "OnTotemTrigger",
            "OnVehicleCollision", "OnVehicleDisable", "OneLife", "PlayerActive", "PoliceSiren", "PowerUpInvincibility"
        };

        public static void Register()
        {
            // Load sits at Scenes.Load and the main scene at Scenes.Game; world w goes at
            // Scenes.Game + 1 + w, so the first world follows the main scene.
            SceneManager.Register("Load", (int)Scenes.Load, BuildLoad);
            SceneManager.Register(SceneIndex.Main.ToString(), (int)Scenes.Game, BuildMain);
            foreach (WorldType world in Enum.GetValues(typeof(WorldType)))
            {
                // Each foreach pass has its own world variable, so each lambda builds its own
                // world.
                SceneManager.Register(world.ToString(), (int)Scenes.Game + 1 + (int)world, () => Worlds.Build(world));
            }
        }

        private static void BuildLoad()
        {
            LoadScreenController load = Wiring.Make<LoadScreenController>("LoadScreen");
            // The link and accept buttons become children of the privacy panel, so they show and
            // hide with it.
            load.transform.Find("linkButton").SetParent(load.transform.Find("privacyPanel"), false);
            load.transform.Find("acceptButton").SetParent(load.transform.Find("privacyPanel"), false);
            Loader(load.transform.Find("loaderController").GetComponent<LoaderController>());
        }

        private static void BuildMain()
        {
            AudioSystem audio = Wiring.Make<AudioSystem>("AudioSystem");
            audio.gameObject.AddComponent<DontDestroyOnLoad>();
            // The music source loops its clip.
            audio.musicAudioSourceController.GetComponent<AudioSource>().loop = true;
            Wiring.Set(audio.musicAudioSourceController, "autoRegister", false);
            // Skip(1) leaves out the first audio layer; every other layer gets an effects source
            // named after it.
            audio.sfxAudioSourceControllers = Enum.GetValues(typeof(AudioLayer)).Cast<AudioLayer>().Skip(1)
                .Select(layer => Wiring.Make<AudioSourceController>(layer.ToString(), audio.transform)).ToList();
            // One clip per effect name, then one per world, named after the world.
            audio.audioClips = audioClipNames.Concat(Enum.GetNames(typeof(WorldType)))
                .Select(name => new AudioClip { name = name }).ToList();

            Wiring.Make<InputSystem>("InputSystem");
            Wiring.Make<CameraController>("CameraController");
            Wiring.Make<IAPSystem>("IAPSystem");
            Wiring.Make<AdSystem>("AdSystem");

            GameController game = Wiring.Make<GameController>("GameController");
            ViewController view = game.viewController;
            // The game's loader gets the same four icons as the load screen's.
            Loader((LoaderController)view.loaderController);

            SettingsPanelController settings = view.settingsPanelController;
            // One toggle per audio mode name in enum order; the quality toggles follow
            // QualitySettings.names, so each toggle's index is its quality level.
            Toggles(settings, "musicToggleGroupController", Enum.GetNames(typeof(AudioMode)));
            Toggles(settings, "sfxsToggleGroupController", Enum.GetNames(typeof(AudioMode)));
            Toggles(settings, "qualityToggleGroupController", QualitySettings.names);

            // Pop-ups scale in, the more-games panel slides in, the level map's background follows its scroll.
            foreach (BaseMonoBehaviour popUp in new BaseMonoBehaviour[] { view.popUpController, view.rateUsPanelController, view.crossPromoPanelController })
            {
                popUp.gameObject.AddComponent<ScalePanelBehaviour>();
            }
            view.moreGamesPanelController.gameObject.AddComponent<PositionPanelBehaviour>();
            Transform map = view.levelSelectionScreenController.transform;
            // The parallax reads the map's own scroll rect, set on the next line.
            ScrollRectParallaxController parallax = Wiring.Make<ScrollRectParallaxController>("parallax", map);
            Wiring.Set(parallax, "scrollRect", map.Find("scrollRect").GetComponent<ScrollRect>());
            ScrollRectParallaxImageData background = Wiring.Make<ScrollRectParallaxImageData>("background", parallax.transform);
            background.scrollRectAxis = Axis.Vertical;
            // Moves the background from its start to (0, -400) as the vertical scroll value goes
            // to 2000.
            background.finalScrollRectValue = 2000;
            background.finalPosition = new Vector2(0f, -400f);
            Wiring.Set(parallax, "imagesData", new System.Collections.Generic.List<ScrollRectParallaxImageData> { background });

            // These fill steps make buttons and panels, so they must run before the hiding and
            // button loops below.
            Vehicles.Fill(game.garageController, game.levelController);
            Menus.Fill(game);
            LevelViews.Fill(game);

            // Every screen and panel is saved hidden; the states show them.
            foreach (BaseMonoBehaviour panel in typeof(ViewController).GetFields()
                .Select(f => f.GetValue(view)).OfType<BaseMonoBehaviour>())
            {
                // Saved hidden, so a panel appears only once a state shows it; each also gets its
                // audio in and out behaviour.
                panel.gameObject.SetActive(false);
                panel.gameObject.AddComponent<AudioInOutPanelBehaviour>();
            }
            // Passing true includes inactive children, needed because the panels were just hidden.
            foreach (Button button in view.GetComponentsInChildren<Button>(true))
            {
                Wiring.Add<AudioOnClickButtonBehaviour>(button.gameObject);
                button.gameObject.AddComponent<BounceOnClickBehaviour>();
            }
        }

        /// <summary>A toggle per choice, in the order of the values they stand for.</summary>
        private static void Toggles(SettingsPanelController settings, string field, string[] names)
        {
            // The group is found by the field's name among the settings panel's direct children.
            Transform group = settings.transform.Find(field);
            Wiring.Set(group.GetComponent<ToggleGroupController>(), "toggleButtonControllers",
                names.Select(name => Wiring.Make<ToggleButtonController>(name, group)).ToList());
        }

        /// <summary>The loader cycles through its icons.</summary>
        private static void Loader(LoaderController loader)
        {
            // Four 1 by 1 textures named Loader0 to Loader3.
            Wiring.Set(loader, "loaderIcons", Enumerable.Range(0, 4).Select(i => (Texture)new Texture2D(1, 1, TextureFormat.RGBA32, false) { name = "Loader" + i }).ToList());
        }
    }
}
