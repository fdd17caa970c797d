/*
 * Drives the game end to end through typed commands (tap, hold, wait, touch). It checks the
 * results in the screen text from Look, in the log, in a player record fetched anew from the
 * server, and in live scene objects such as the car, rivals and totems. The private helpers chain:
 * Drive calls ToLevel, which goes to the title, stocks power-ups and picks Level01; then Tutorial
 * clears the tutorial, and a 3.2 s wait lets the countdown finish. Several tests pin a duration
 * between two consecutive waits, such as a turbo lasting over 4.7 s and at most 5 s.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>Jobs 9 to 14: level load and tutorial, level start, play, level complete, game over, test launch.</summary>
    public class LevelTests : Play
    {
        [Fact]
        public void FirstPlayRunsTheTutorialWhileTheWorldLoadsThenAPlayShowsATip()
        {
            // The steer tutorial is up right after the level is chosen, and the Desert scene is
            // checked as loaded only after the first input.
            ToLevel();
            Assert.Contains("steerTutorialPanel: \"Hold left or right to steer, both to brake\"", Look());
            Type("wait 0.3", "hold leftButton");
            Assert.True(SceneManager.GetSceneByName("Desert").isLoaded);
            Assert.Contains("levelController TutorialState", Look());
            Type("hold rightButton", "wait 0.3");
            Assert.Contains("totemsTutorialPanel: \"Light the three totems, then drive back to base\"", Look());
            // Continue is held twice, 0.3 s apart, to leave the totems tutorial for
            // LevelStartState.
            Type("hold continueButton", "wait 0.3", "hold continueButton");
            Assert.Contains("levelController LevelStartState", Look());

            // The player pauses three seconds in and exits to the title, so the next play of
            // Level01 is no longer a first play.
            Type("wait 3", "tap pauseButton", "tap exitButton");
            Assert.Contains("GameController TitleState", Look());
            // The second play goes through LevelLoadState and a load screen instead of the
            // tutorial; the pattern wants a one-word quoted field, then a quoted field of any
            // text, then a skip button.
            Type("tap playButton", "tap selectButton", "tap Level01", "tap levelSelectedPanelController/playButton");
            Assert.Contains("levelController LevelLoadState", Look());
            Assert.Matches("levelLoadScreenController: \"\\w+\" \"[^\"]+\" \\[skipButton\\]", Look());
            Assert.DoesNotContain("steerTutorialPanel", Look());
            // Unskipped, the load screen lasts three seconds: still loading at 2.8 s,
            // LevelStartState by 2.8 + 0.2 = 3.0 s.
            Type("wait 2.8");
            Assert.Contains("levelController LevelLoadState", Look());
            Type("wait 0.2");
            Assert.Contains("levelController LevelStartState", Look());
        }

        [Fact]
        public void LevelStartSavesTheAttemptPlacesTheCarAndCountsDown()
        {
            ToLevel();
            Tutorial();
            // The attempt is saved on the server at level start, so the first start reads 1.
            Assert.Equal(1, Server().playerData.progressionData.GetLevelDataByLevelID(LevelID.Level01).attempts);
            StageController stage = LevelController.Instance.CurrentStageController;
            Assert.Equal("Stage01", stage.name);
            // The car starts at the stage's spawn point, and the camera follows its transform.
            Assert.Equal(stage.spawnPoint.position, Car.transform.position);
            Assert.Same(Car.transform, CameraController.Instance.target);

            // Samples the countdown every 0.1 s for 32 steps, 3.2 s in all, keeping each distinct
            // non-empty text in the order first seen; blanks and repeated readings drop out, so
            // the list must be exactly 3, 2, 1, Go!.
            List<string> counts = new List<string>();
            for (int i = 0; i < 32; i++)
            {
                Type("wait 0.1");
                string count = Commands.Find<Text>("countdownText", t => true).text;
                if (count != "" && !counts.Contains(count))
                {
                    counts.Add(count);
                }
            }
            Assert.Equal(new[] { "3", "2", "1", "Go!" }, counts);
            Assert.Contains("inputPanelController: [leftButtonController] [rightButtonController]", Look());
            Assert.Contains("powerUpsPanelController: [pauseButton] [turboButton (off)]", Look());
            Assert.Contains("lives 3/3, arrows to RedTotem GreenTotem BlueTotem, rivals 5", Look());
            // Every rival starts behind the car along z.
            Assert.All(Rivals(), rival => Assert.True(rival.transform.position.z < Car.transform.position.z));
        }

        [Fact]
        public void PlayLightsTotemsPicksUpSteersAndPauses()
        {
            Drive();
            // A rival touch costs one life, 3 to 2, and puts the car in SafeState.
            Type("touch Rival");
            Assert.Contains("lives 2/3", Look());
            Assert.Contains("Roadkill69(Clone) SafeState", Look());

            Type("touch RedTotem");
            // The fields are level number, totems lit, grims and chests: one totem reads 1 / 3,
            // and Grim2 and the chest fill the last two fields below.
            Assert.Contains("playPanelController: \"01\" \"1 / 3\" \"0 / 3\" \"0 / 1\"", Look());
            Assert.Matches("levelScreenController: \"(Totem lit!|One more glowing!|Keep them burning!)\"", Look());
            Assert.Contains("arrows to GreenTotem BlueTotem", Look());
            Type("touch Grim2", "touch Chest");
            Assert.Contains("playPanelController: \"01\" \"1 / 3\" \"1 / 3\" \"1 / 1\"", Look());

            VehicleMovementBehaviour movement = Car.vehicleMovementBehaviour;
            // Holding left alone gives steer -1, no brake and full gas.
            Type("wait 3", "hold leftButtonController", "wait 0.2");
            Assert.Equal(new[] { -1f, 0f, 1f }, new[] { movement.steerInput, movement.brakeInput, movement.gasInput });
            // With right held as well, the expected steer 0, brake 1 and gas 0 match the
            // tutorial's both-to-brake.
            Type("hold rightButtonController", "wait 0.2");
            Assert.Equal(new[] { 0f, 1f, 0f }, new[] { movement.steerInput, movement.brakeInput, movement.gasInput });

            Type("tap pauseButton");
            Assert.Contains("pauseScreenController: [continueButton] [restartButton] [settingsButton] [exitButton]", Look());
            Assert.Contains("rivals 0", Look());
            Type("tap settingsButton");
            Assert.Contains("settingsPanelController", Look());
            Type("tap settingsPanelController/returnButton", "tap continueButton");
            // Continue shows a 3 s countdown, starting at 3, before play resumes in TotemsState.
            Assert.Contains("levelScreenController: \"3\"", Look());
            Type("wait 3");
            Assert.Contains("levelController TotemsState", Look());
            // Restart sets every count back to zero and returns to LevelStartState.
            Type("tap pauseButton", "tap restartButton");
            Assert.Contains("playPanelController: \"01\" \"0 / 3\" \"0 / 3\" \"0 / 1\"", Look());
            Assert.Contains("levelController LevelStartState", Look());
        }

        [Fact]
        public void FinishingWithEveryPickUpRewardsTheLevelAndContinuesInTheSameWorld()
        {
            Drive();
            WorldController world = LevelController.Instance.worldController;
            // The finish can't be touched with two totems lit: the command logs that there is no
            // such world object, as the zone stays inactive until the third.
            Type("touch RedTotem", "touch GreenTotem", "touch FinishZone");
            Assert.Contains("No world object FinishZone", log.ToString());
            Type("touch BlueTotem");
            Assert.Contains("lives 3/3, arrows to LevelBase", Look());
            // All three grims and the chest, then the finish; 2.2 s brings up the level complete
            // screen.
            Type("touch Grim1", "touch Grim2", "touch Grim3", "touch Chest", "touch FinishZone", "wait 2.2");
            Assert.Contains("levelCompleteScreenController: \"50\" \"3\" \"3 / 3\" \"1 / 1\" [chestButtonBehaviour] [premiumLootBoxButton]", Look());
            Assert.Contains("prizePanelController: \"50\" \"3\" [returnButton] [okButton] [doublePrizeButton]", Look());
            Player server = Server();
            Assert.Equal(LevelStatus.REWARDED, server.playerData.progressionData.GetLevelDataByLevelID(LevelID.Level01).status);
            Assert.Contains("coins 50, grims 3", Look());
            // Exactly one prize item, the chest, waits in the server inventory; Single also
            // returns it for later use.
            Item chest = Assert.Single(server.inventory.prizes);

            // Doubling adds another 50: local coins go from 50 to 100, and the server's coins
            // stand 50 above the snapshot taken before the tap.
            Type("tap doublePrizeButton", "wait 0.5");
            Assert.Contains("coins 100, grims 3", Look());
            Assert.Equal(server.coins.value + 50, Server().coins.value);
            Type("tap chestButtonBehaviour", "wait 1.6");
            CatalogPrize opened = Game.catalog.GetPrizeByID(chest.id);
            Assert.Contains("prizePanel: \"" + opened.displayName + "\" [returnButton] [okButton]", Look());
            Assert.Contains("[returnButton] [replayButton] [continueButton] [premiumLootBoxButton]", Look());
            // The prize reaches the player as it reached the server, and is used up.
            server = Server();
            Assert.Contains("coins " + server.coins.value + ", grims " + server.grims.value, Look());
            // The sum is 100 coins plus 3 grims plus the prize's currency value, or 0 when it
            // carries none; a prize worth 20 must give 123 server coins plus grims.
            Assert.Equal(100 + 3 + (opened.currency == null ? 0 : opened.currency.value), server.coins.value + server.grims.value);
            // A prize without currency must be a power-up now in the local inventory, checked by
            // its first item id; the prize id is the failure message.
            Assert.True(opened.currency != null || Game.player.inventory.HasPowerUp(opened.itemsIds[0]), opened.id);
            Assert.Empty(server.inventory.prizes);

            Type("tap okButton", "tap continueButton");
            Assert.Matches("levelLoadScreenController: \"\\w+\" \"[^\"]+\" \\[skipButton\\]", Look());
            Type("tap skipButton");
            Assert.Contains("playPanelController: \"02\"", Look());
            // The next level keeps the same world controller and moves on to Stage02.
            Assert.Same(world, LevelController.Instance.worldController);
            Assert.Equal("Stage02", LevelController.Instance.CurrentStageController.name);
        }

        [Fact]
        public void GameOverSumsUpAndOffersAnExtraLifeForAWhile()
        {
            Drive();
            // The dead zone ends the game without any rival hit, and the music stops.
            Type("touch RedTotem", "touch Grim1", "touch Chest", "touch DeadZone");
            Assert.Contains("gameOverScreenController: \"3\" \"1 / 3\" \"1 / 3\" \"1 / 1\" [replayButton] [returnButton] [extraLifeButton]", Look());
            Assert.Contains("music: none", Look());
            // The extra life plays a rewarded video and raises lives to 4, then ReLifeState counts
            // 3 s down before TotemsState.
            Type("tap extraLifeButton");
            Assert.Contains("[Ads] rewarded video watched", log.ToString());
            Assert.Matches("levelScreenController: (\"[^\"]+\" )?\"3\"", Look());
            Assert.Contains("levelController ReLifeState", Look());
            Assert.Equal(4, Game.level.play.lives.value);
            Type("wait 3");
            Assert.Contains("levelController TotemsState", Look());

            // After the second game over, the extra life offer is gone within 3 s.
            Type("touch DeadZone", "wait 3");
            Assert.DoesNotContain("extraLifeButton", Look());
            Type("tap replayButton");
            Assert.Contains("playPanelController: \"01\" \"0 / 3\" \"0 / 3\" \"0 / 1\"", Look());
            // 3.2 s covers the countdown after replay; returning to the title brings back the menu
            // music.
            Type("wait 3.2", "touch DeadZone", "tap returnButton");
            Assert.Contains("GameController TitleState", Look());
            Assert.Contains("music: Menus", Look());
        }

        [Fact]
        public void TestLaunchSkipsLoginAndStartsTheConfiguredLevel()
        {
            // The launch settings are set before the first command, so startup reads them: Snow,
            // Level12, the Hornet.
            Config.Instance.launchMode = LaunchMode.Test;
            Config.Instance.testLevelData = new TestLevelData { worldType = WorldType.Snow, id = LevelID.Level12, vehicleID = VehicleID.Hornet };
            Type("wait 1.5", "tap acceptButton", "wait 1");
            Tutorial();
            Assert.Contains("playPanelController: \"12\"", Look());
            Assert.Contains("Hornet(Clone) IdleState", Look());
            Assert.Equal("Snow", SceneManager.GetActiveScene().name);
            // Level12 uses Stage02, just as Level11 uses Stage01 in the world test.
            Assert.Equal("Stage02", LevelController.Instance.CurrentStageController.name);
            Assert.DoesNotContain("guest_login", log.ToString());
            // The attempt is read from the local player record here, not fetched from the server.
            Assert.Equal(1, Game.player.playerData.progressionData.GetLevelDataByLevelID(LevelID.Level12).attempts);
        }

        [Fact]
        public void EachRivalHitCostsALifeAnExtraLifeHelpsAndTheLastHitEndsTheGame()
        {
            Drive();
            // Each 3.1 s wait outlasts the SafeState that a hit starts, so every Hit costs a life:
            // 3, 2, 1.
            Hit();
            Type("wait 3.1");
            Hit();
            Assert.Contains("lives 1/3", Look());
            Assert.Matches("levelScreenController: \"(Last life!|Drive carefully!)\"", Look());
            // At one life, the extra life leads to ContinueState and lives go from 1 to 2; two
            // more hits reach 0 and a collision game over, logged as type 1.
            Type("tap extraLifeButton");
            Assert.Contains("levelController ContinueState", Look());
            Assert.Contains("lives 2/3", Look());
            Type("wait 3.1");
            Hit();
            Type("wait 3.1");
            Hit();
            Assert.Contains("levelController GameOverState", Look());
            Assert.Equal(GameOverType.Collision, Game.level.play.gameOverType);
            Assert.Contains("[Analytics] game_over_event game_over_type=1", log.ToString());
        }

        [Fact]
        public void LightingATotemKnocksOutRivalsNearItAndTheLastOneOpensTheWayHome()
        {
            Drive();
            Type("touch Rival");
            // The rival just touched is the one standing on the car.
            AIVehicleBehaviour rival = AtTheCar();
            Type("touch RedTotem");
            Assert.DoesNotContain("Exception", log.ToString());
            Assert.True(Out(rival));
            // Touching a lit totem again leaves the count at 1.
            Type("touch RedTotem");
            Assert.Equal(1, Game.level.play.ActiveTotemAmount);

            // Taken before the other totems are lit: the finish zone stays off after two and turns
            // on with the third, as the level moves to ReturnToBaseState.
            GameObject finish = LevelController.Instance.CurrentStageController.levelBaseController.transform.Find("FinishZone").gameObject;
            Type("touch GreenTotem");
            Assert.False(finish.activeSelf);
            Assert.Contains("levelController TotemsState", Look());
            Type("touch BlueTotem");
            Assert.True(finish.activeSelf);
            Assert.Contains("levelController ReturnToBaseState", Look());
        }

        [Fact]
        public void AMineBlinksThenBlowsUpTheRivalsAndTheCarNearIt()
        {
            Drive();
            Type("touch Mine", "touch Rival");
            AIVehicleBehaviour rival = AtTheCar();
            GameObject mine = LevelController.Instance.CurrentStageController.dynamicEnemyObstacles[0].gameObject;
            // The mine blinks first: the rival is still in at 0.5 s and out by 0.8 s.
            Type("wait 0.5");
            Assert.False(Out(rival));
            Type("wait 0.3");
            Assert.True(Out(rival));
            // Lives read 1, two below the starting 3, after the rival touch and the blast.
            Assert.Equal(1, Game.level.play.lives.value);
            Type("wait 1");
            Assert.False(mine.activeSelf);
        }

        [Fact]
        public void ASlowingRivalShiftsDownAGearAndOneFarAwayInSightLeavesOnceItsSoundEnds()
        {
            Drive();
            AIVehicleBehaviour rival = Rivals().First();
            VehicleMovementBehaviour movement = rival.GetComponent<VehicleMovementBehaviour>();
            // Gear 1 is forced on a rival; 0.1 s later it has shifted down to 0, with direction 1.
            movement.currentGear = 1;
            Type("wait 0.1");
            Assert.Equal(new[] { 0, 1 }, new[] { movement.currentGear, movement.direction });

            Transform cam = CameraController.Instance.cam.transform;
            // Placed 80 units straight ahead of the camera so it is in sight; 1.3 s later it has
            // been deactivated.
            rival.transform.position = cam.position + cam.forward * 80f;
            Assert.True(CameraController.Instance.IsVisible(rival.transform.position));
            Type("wait 1.3");
            Assert.False(rival.gameObject.activeSelf);
        }

        [Fact]
        public void AnObstacleWithoutItsEffectAndATotemWithoutItsLightStillDoTheirPart()
        {
            Drive();
            Transform stage = LevelController.Instance.CurrentStageController.transform;
            // The obstacle's collisionPSPrefab and the totem's totemOnController are set to null
            // before both are touched; each must still do its part without an exception.
            Wiring.Set(stage.Find("Obstacle").GetComponent<SmashableObstacleBehaviour>(), "collisionPSPrefab", null);
            Wiring.Set(stage.Find("RedTotem").GetComponent<TotemController>(), "totemOnController", null);
            Type("touch Obstacle", "wait 0.1", "touch RedTotem");
            Assert.DoesNotContain("Exception", log.ToString());
            Assert.False(stage.Find("Obstacle").gameObject.activeSelf);
            Assert.False(stage.Find("RedTotem/totemOff").gameObject.activeSelf);
            Assert.Contains("arrows to GreenTotem BlueTotem", Look());
        }

        [Fact]
        public void PowerUpsAreConsumedOnTheServerAndLastTheirTime()
        {
            Drive("Turbo", "Shield", "Bomb", "Invincibility");
            Type("touch Rival");
            // This touch costs a life, 3 to 2, and the shielded hit below keeps it at 2.
            AIVehicleBehaviour rival = AtTheCar();
            // The bomb goes off between 0.3 s and 0.7 s after the tap.
            Type("tap bombButton", "wait 0.3");
            Assert.False(Out(rival));
            Type("wait 0.4");
            Assert.True(Out(rival));
            Assert.Contains("BombState", Look());
            // BombState gives way to SafeState by 2.2 s after the tap, and to ActiveState by 5.3
            // s.
            Type("wait 1.5");
            Assert.Contains("Roadkill69(Clone) SafeState", Look());
            Type("wait 3.1");
            Assert.Contains("Roadkill69(Clone) ActiveState", Look());

            // Turbo doubles the top speed, 40 to 80, turns off the other buttons, and lasts over
            // 4.7 s and at most 5 s.
            Type("tap turboButton");
            Assert.Contains("Roadkill69(Clone) TurboState", Look());
            Assert.Contains("[turboButton (off)] [shieldButton (off)] [bombButton (off)]", Look());
            Assert.Equal(80f, Car.vehicleMovementBehaviour.realMaxSpeed);
            Type("wait 4.7");
            Assert.Contains("TurboState", Look());
            Type("wait 0.3");
            Assert.Contains("Roadkill69(Clone) ActiveState", Look());
            Assert.Equal(40f, Car.vehicleMovementBehaviour.realMaxSpeed);
            // After turbo the bomb button stays off, as the only bomb is used, while shield and
            // invincibility come back.
            Assert.Contains("[shieldButton] [bombButton (off)] [invincibilityButton]", Look());

            // The hit 6 s into the shield costs no life; the shield still holds at 8.8 s and is
            // gone by 9.1 s.
            Type("tap shieldButton", "wait 6");
            Hit();
            Assert.Contains("lives 2/3", Look());
            Type("wait 2.8");
            Assert.Contains("ShieldState", Look());
            Type("wait 0.3");
            Assert.Contains("Roadkill69(Clone) ActiveState", Look());

            // Invincibility changes the music for between 7.8 s and 8.1 s, then the Desert music
            // returns.
            Type("tap invincibilityButton");
            Assert.Contains("music: PowerUpInvincibility", Look());
            Type("wait 7.8");
            Assert.Contains("InvincibleState", Look());
            Type("wait 0.3");
            Assert.Contains("Roadkill69(Clone) ActiveState", Look());
            Assert.Contains("music: Desert", Look());
            // All four power-ups were used up on the server.
            Assert.Empty(Server().inventory.powerUps);
        }

        [Fact]
        public void AWorldsLastLevelContinuesIntoTheNextWorldsScene()
        {
            ToTitle();
            Type("tap playButton", "tap selectButton");
            // Level10 is started through the selection state directly, with no level button
            // tapped.
            UnityEngine.Object.FindObjectOfType<GameStates.LevelSelectionState>().OnPlayButtonClickEvent(LevelID.Level10);
            Tutorial();
            Assert.Equal("Stage10", LevelController.Instance.CurrentStageController.name);
            Type("wait 3.2", "touch RedTotem", "touch GreenTotem", "touch BlueTotem", "touch FinishZone", "wait 2.2", "tap okButton", "tap continueButton", "wait 0.2");
            // Continuing from the world's last level loads Snow beside Main, drops Desert, and
            // makes Snow active.
            Assert.Equal(new[] { "Main", "Snow" }, Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
            Assert.Equal("Snow", SceneManager.GetActiveScene().name);
            Type("tap skipButton");
            Assert.Contains("playPanelController: \"11\"", Look());
            Assert.Contains("music: Snow", Look());
            // The new world starts at Stage01 with the car at the origin.
            Assert.Equal("Stage01", LevelController.Instance.CurrentStageController.name);
            Assert.Equal(Vector3.zero, Car.transform.position);
            // A snow level pays 75 coins, and the count stops at 75.
            Type("wait 3.2", "touch RedTotem", "touch GreenTotem", "touch BlueTotem", "touch FinishZone", "wait 2.2");
            Assert.Contains("prizePanelController: \"75\"", Look());
        }

        [Fact]
        public void TheLevelCompletePrizeIsPaidOnlyWhenALevelIsFirstPassed()
        {
            // The prize applies only when the previous status is Available, whatever the new one,
            // and never when the level was already COMPLETED or REWARDED.
            Assert.Equal(new[] { true, true, false, false }, new[]
            {
                Pays(LevelStatus.Available, LevelStatus.COMPLETED), Pays(LevelStatus.Available, LevelStatus.REWARDED),
                Pays(LevelStatus.COMPLETED, LevelStatus.REWARDED), Pays(LevelStatus.REWARDED, LevelStatus.REWARDED)
            });
        }

        private static bool Pays(LevelStatus previous, LevelStatus current)
        {
            return LevelCompletePrizeSystem.CanApply(new LevelData { status = previous }, new LevelData { status = current });
        }

        /// <summary>
        /// Read anew at each use, so after a replay or the next level it gives the current car.
        /// </summary>
        private static VehicleController Car
        {
            get { return LevelController.Instance.vehiclesController.CurrentVehicleController; }
        }

        private static IEnumerable<AIVehicleBehaviour> Rivals()
        {
            return UnityEngine.Object.FindObjectsOfType<AIVehicleBehaviour>();
        }

        /// <summary>
        /// Vector3 == compares with a small tolerance; First throws when no rival stands on the
        /// car.
        /// </summary>
        private static AIVehicleBehaviour AtTheCar()
        {
            return Rivals().First(rival => rival.transform.position == Car.transform.position);
        }

        /// <summary>Knocked out: its colliders are off (it leaves the road once its sound ends).</summary>
        private static bool Out(AIVehicleBehaviour rival)
        {
            // Only the child named mainCollider is checked.
            return !rival.transform.Find("mainCollider").GetComponent<Collider>().enabled;
        }

        private static Player Server()
        {
            // Fetches a new Player on each call; a held result is a snapshot that later server
            // changes don't update, which lets the prize test measure differences.
            return Await(PlayerService.GetPlayer());
        }

        /// <summary>A new player's way from the title to the first level.</summary>
        private static void ToLevel(params string[] powerUps)
        {
            // Stock runs on the title screen, before Level01 is chosen, so the power-ups are in
            // the local inventory when the level starts.
            ToTitle();
            Stock(powerUps);
            Type("tap playButton", "tap selectButton", "tap Level01", "tap levelSelectedPanelController/playButton");
        }

        private static void Tutorial()
        {
            Type("wait 0.3", "hold leftButton", "hold rightButton", "wait 0.3", "hold continueButton", "wait 0.3", "hold continueButton");
        }

        /// <summary>To the first level, past the tutorial and the countdown.</summary>
        private static void Drive(params string[] powerUps)
        {
            ToLevel(powerUps);
            Tutorial();
            // 3.2 s is past the 3, 2, 1, Go! countdown, which the countdown test sees in full
            // within 3.2 s.
            Type("wait 3.2");
        }

        /// <summary>The next rival on the road drives into the car.</summary>
        private static void Hit()
        {
            // Waits in 0.1 s steps, at most 50 steps or 5 s, while every rival is out; with no
            // rivals at all, All is true and the full 5 s pass.
            for (int i = 0; i < 50 && Rivals().All(Out); i++)
            {
                Type("wait 0.1");
            }
            Type("touch Rival");
        }

        /// <summary>Power-ups bought on the server, as the market would, and loaded into the game.</summary>
        private static void Stock(params string[] powerUps)
        {
            foreach (string powerUp in powerUps)
            {
                // Coins equal to the catalog price are added first, so each purchase is paid
                // without changing the balance.
                int price = Game.catalog.GetPowerUpByID(powerUp).price.value;
                CurrencyService.AddCurrency(CurrencyCode.CO, price);
                Await(InventoryService.PurchaseItem(powerUp, CurrencyCode.CO, price));
            }
            Game.player.inventory = Await(InventoryService.GetInventory());
        }
    }
}
