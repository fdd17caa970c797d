/*
 * Exercises the game's start-up flow from the outside. Each test drives the running game with
 * typed commands such as "wait" and "tap", then asserts on four things: the text snapshot from
 * Look, the accumulated log, the player saved through PlayerService, and the controller states
 * line. Relaunch restarts the game inside a test, so several tests check what survives a restart:
 * privacy acceptance, the session count, the no-ads purchase and the audio settings. Most tests
 * reach the title screen through ToTitle, and all of them read states through States.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>Jobs 1 to 4: load screen, login and loading, title screen, settings.</summary>
    public class StartTests : Play
    {
        [Fact]
        public void PrivacyNoticeShowsAfterASecondAndIsAskedOnlyOnce()
        {
            Type("wait 0.5");
            // The snapshot taken at 0.5 is kept so that, after another 0.1, the test can prove the
            // screen has changed. The loader shows first and the privacy panel follows.
            string loader = Look();
            Assert.Contains("loaderController: <Loader", loader);
            Assert.DoesNotContain("privacyPanel", loader);
            Type("wait 0.1");
            Assert.NotEqual(loader, Look());
            Type("wait 1", "tap linkButton");
            Assert.Contains("privacyPanel: [linkButton] [acceptButton]", Look());
            Assert.Contains("OpenURL: http://privacy.example/privacy.html", log.ToString());
            // Until privacy is accepted, no GameController state is listed at all.
            Assert.DoesNotContain("GameController", States());

            Type("tap acceptButton", "wait 3");
            Assert.DoesNotContain("privacyPanel", Look());
            Assert.Contains("GameController TitleState", States());

            // After a restart the notice stays hidden, so acceptance must have been saved.
            Relaunch();
            Type("wait 3");
            Assert.DoesNotContain("privacyPanel", Look());
            Assert.Contains("GameController TitleState", States());
        }

        [Fact]
        public void NewPlayerIsGivenTheFirstVehicleAndTheSessionIsSaved()
        {
            ToTitle();

            Assert.Contains("titleScreenController: [playButton] [settingsButton] [rateUsButton] [facebookButton] [extraCoinsButton] [marketButton]", Look());
            Assert.Contains("music: Menus, sound on", Look());
            Assert.Contains("[Ads] banner shown", log.ToString());
            Assert.Contains("[Ads] interstitial shown", log.ToString());
            // On the first start the saved player owns exactly one vehicle, Roadkill69, with one
            // session. The second start raises the count to 2 without granting another vehicle.
            Player saved = Await(PlayerService.GetPlayer());
            Assert.Equal(new[] { VehicleID.Roadkill69.ToString() }, saved.inventory.vehicles.Select(v => v.id));
            Assert.Equal(1, saved.playerData.analyticsData.totalSessions);

            Relaunch();
            Type("wait 3");
            saved = Await(PlayerService.GetPlayer());
            Assert.Single(saved.inventory.vehicles);
            Assert.Equal(2, saved.playerData.analyticsData.totalSessions);
        }

        [Fact]
        public void APlayerWhoRemovedAdsIsShownNoneOnTheNextStart()
        {
            ToTitle();
            Type("tap marketButton");
            // The purchase is completed through the store's test hook while the market is open.
            // The short wait gives the player record time to be saved with noAds set.
            UnityEngine.Purchasing.CodelessIAPStoreListener.Instance.CompletePurchaseForTest("no_ads");
            Type("wait 0.5");
            Assert.True(Await(PlayerService.GetPlayer()).playerData.noAds);

            Relaunch();
            // The log length is recorded so that only output from the new start is checked. "[Ads]
            // initialized" is removed before the check, and any other ads line fails the test.
            int start = log.ToString().Length;
            Type("wait 3", "tap crossPromoPanelController/closeButton", "tap marketButton", "tap returnButton");
            Assert.Contains("GameController TitleState", States());
            Assert.DoesNotContain("[Ads]", log.ToString().Substring(start).Replace("[Ads] initialized", ""));
        }

        [Fact]
        public void OfflineShowsNoConnectionUntilTryAgainFindsTheNetwork()
        {
            // The variable is set before start-up so the title shows tryAgainButton. Setting it to
            // null later removes it from the process.
            Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
            ToTitle();
            Assert.Contains("[tryAgainButton]", Look());
            Type("tap tryAgainButton", "wait 1");
            Assert.Contains("GameController NoConnectionState", States());

            Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
            Type("tap tryAgainButton", "wait 2");
            Assert.Contains("GameController TitleState", States());
        }

        [Fact]
        public void TitleButtonsOpenTheirScreensAndAddresses()
        {
            ToTitle();
            PublisherData publisher = Game.publisherData;

            Type("tap rateUsButton", "tap facebookButton");
            Assert.Contains("OpenURL: " + publisher.storeURL, log.ToString());
            Assert.Contains("OpenURL: " + publisher.facebookURL, log.ToString());

            Type("tap extraCoinsButton");
            // The prize is read from the catalog, so the assertions follow whatever value it
            // holds. The saved balance must equal that prize exactly.
            int prize = Game.catalog.GetPrizeByID(PrizeID.RewardedVideoPrize.ToString()).currency.value;
            Assert.Contains("You've got " + prize + " extra coins", Look());
            Assert.Contains("coins " + prize + ",", Look());
            Assert.Equal(prize, Await(PlayerService.GetPlayer()).coins.value);

            Type("tap closeButton", "tap settingsButton");
            Assert.Contains("settingsPanelController", Look());
            Type("tap returnButton", "tap playButton");
            Assert.Contains("GameController VehicleSelectionState", States());
        }

        [Fact]
        public void CrossPromotionOnArrivalUnlessRateUsIsDue()
        {
            // This test accepts privacy directly rather than calling ToTitle. The first arrival
            // shows cross promotion, and by the third start the rate-us panel replaces it.
            Type("wait 1.5", "tap acceptButton", "wait 3");
            Assert.Contains("crossPromoPanelController: \"Tiny Tanks\" [playButton] [closeButton]", Look());
            Assert.DoesNotContain("rateUsPanelController", Look());

            Relaunch();
            Type("wait 3");
            Relaunch();
            Type("wait 3");
            Assert.Contains("rateUsPanelController: [rateButton] [mailButton] [laterButton]", Look());
            Assert.DoesNotContain("crossPromoPanelController", Look());
        }

        [Fact]
        public void SettingsMuteAndQualityAreSavedOnClose()
        {
            ToTitle();
            Type("tap settingsButton", "tap sfxsToggleGroupController/Off");
            Assert.Contains("music: Menus, sound muted", Look());
            Type("tap sfxsToggleGroupController/On", "tap musicToggleGroupController/Off");
            Assert.Contains("music: Menus (muted), sound on", Look());
            Type("tap sfxsToggleGroupController/Off", "tap Low");
            Assert.Contains("music: Menus (muted), sound muted, quality Low", Look());

            // Leaving the settings through returnButton is what saves both audio modes as Off.
            Type("tap returnButton");
            SettingsData saved = Await(PlayerService.GetPlayer()).playerData.settingsData;
            Assert.Equal(AudioMode.Off, saved.musicMode);
            Assert.Equal(AudioMode.Off, saved.sfxsMode);

            Type("tap settingsButton", "tap musicToggleGroupController/On", "tap sfxsToggleGroupController/On");
            Assert.Contains("music: Menus, sound on", Look());
        }

        private static string States()
        {
            // Takes the first line starting with "states: " and drops that 8-character prefix.
            // First throws if no such line exists.
            return Look().Split('\n').First(l => l.StartsWith("states: ")).Substring(8).Trim();
        }
    }
}
