/*
 * Drives the running game with typed taps, swipes and waits from the Play base class, then checks
 * the printed screen text from Look, the in-memory Game state and, through PlayerService, the
 * server's copy of the player. Each test starts from the title screen through ToTitle. Where a
 * purchase needs money, Give credits the server and the running game alike, so both balances start
 * equal. Screen checks match exact quoted strings, so label wording, number formatting and a
 * button's "(off)" marker are all part of what is asserted. Interstitials counts ad lines in the
 * captured log, so ad counts can be compared before and after a move between screens.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>Jobs 5 to 8: garage, level map, market and premium loot box.</summary>
    public class MenuTests : Play
    {
        [Fact]
        public void GarageBuysAVehicleWithGrimsAndSelectsIt()
        {
            ToTitle();
            // 600 grims against the 500-grim price shown for Bulldog leaves 600 − 500 = 100, the
            // figure checked on screen and on the server after the purchase.
            Give(CurrencyCode.GR, 600);
            Type("tap playButton", "tap nextVehicleButton");
            Assert.Contains("vehicleStatsPanelController: \"Bulldog\"", Look());
            Assert.Contains("vehiclePurchasePanelController: \"500\" [buyVehicleButton]", Look());
            // Checks the stats panel's image by sprite name as well as its label, so the picture
            // must change together with the vehicle's name.
            Assert.Equal("Bulldog", UnityEngine.Object.FindObjectOfType<VehicleStatsPanelController>().GetComponentInChildren<Image>().sprite.name);

            // The half-second wait lets the purchase complete before the pop-up and the selection
            // panel are read.
            Type("tap buyVehicleButton", "wait 0.5");
            Assert.Contains("\"You've purchased Bulldog\"", Look());
            Assert.Contains("vehicleSelectionPanelController: [selectButton]", Look());
            Assert.Contains("coins 0, grims 100", Look());
            // Await steps the engine 0.2 seconds; by then the server's player must hold both the
            // new vehicle and the reduced balance.
            Player server = Await(PlayerService.GetPlayer());
            Assert.Equal(100, server.grims.value);
            Assert.True(server.inventory.HasVehicle("Bulldog"));

            // The purchase pop-up and then the later prompt must be closed before selecting, and
            // selecting carries Bulldog into level selection as the level's vehicle.
            Type("tap popUpController/closeButton", "tap laterButton", "tap selectButton");
            Assert.Contains("GameController LevelSelectionState", Look());
            Assert.Equal(VehicleID.Bulldog, Game.level.vehicleID);
        }

        [Fact]
        public void LevelMapOpensTheFirstLevelAndPlaysItInItsWorld()
        {
            ToTitle();
            Type("tap playButton", "tap selectButton");
            // A fresh player sees level 1 available and level 2 locked.
            Assert.Contains("\"1 available\" \"2 locked\"", Look());
            Type("tap settingsButton");
            Assert.Contains("settingsPanelController", Look());
            // Settings, then the market, are each left with their return buttons and must land
            // back on level selection; the level screen's own return button then goes back one
            // step to vehicle selection.
            Type("tap settingsPanelController/returnButton", "tap levelSelectionScreenController/marketButton", "tap marketScreenController/returnButton");
            Assert.Contains("GameController LevelSelectionState", Look());
            Type("tap levelSelectionScreenController/returnButton");
            Assert.Contains("GameController VehicleSelectionState", Look());
            Type("tap selectButton");

            // The one-second wait lets the panel open and the scroll finish before the content
            // position is read.
            Type("tap Level01", "wait 1");
            Assert.Contains("levelSelectedPanelController: \"0 / 3\" \"0 / 1\" [playButton] [closeButton]", Look());
            // Scrolled so that the panel, half its height above the button, comes into view.
            UnityEngine.RectTransform content = UnityEngine.Object.FindObjectOfType<LevelSelectionScreenController>().GetComponentInChildren<ScrollRect>().content;
            // Compared to one decimal place, so small float drift from the scroll does not fail
            // the check.
            Assert.Equal(-150f, content.anchoredPosition.y, 1);
            // A horizontal background, as the vertical one, stays where the scroll took it when the scroll passes a bound.
            ScrollRectParallaxImageData background = UnityEngine.Object.FindObjectOfType<ScrollRectParallaxImageData>();
            // Switches the parallax background to the horizontal axis, so its y position is the
            // one that must not follow the content's horizontal moves.
            background.scrollRectAxis = Axis.Horizontal;
            // Places the content at x = 1 and then x = −1 at the same y, waits 0.1 seconds after
            // each, and reads the background's y both times.
            float[] y = new[] { 1f, -1f }.Select(x => { content.anchoredPosition = new UnityEngine.Vector2(x, -150f); Type("wait 0.1"); return background.rectTransform.anchoredPosition.y; }).ToArray();
            // The two reads must agree to zero decimal places, that is, to the nearest whole unit.
            Assert.Equal(y[0], y[1], 0);

            // Closing removes the selected-level panel from the screen altogether, not just its
            // buttons.
            Type("tap closeButton");
            Assert.DoesNotContain("levelSelectedPanelController", Look());
            Type("tap Level01", "tap levelSelectedPanelController/playButton");
            Assert.Contains("GameController LevelState", Look());
            Assert.Equal(LevelID.Level01, Game.level.id);
            // Playing Level01 starts LevelState with that id, and the level's world is Desert.
            Assert.Equal(WorldType.Desert, Game.level.worldType);
        }

        [Fact]
        public void MarketBuysAGrimsBundleWithCoinsOnTheServer()
        {
            ToTitle();
            // 1000 coins exactly cover the 1,000 price of the Bag of Grims, so the coin balance
            // ends at 0.
            Give(CurrencyCode.CO, 1000);
            Type("tap marketButton");
            Assert.Contains("item1: \"Bag of Grims\" \"1,000\" \"100 grims for your garage.\" [buyButton]", Look());
            Assert.Contains("item4: \"Roadkill 69\" \"Owned\"", Look());
            // With 0 grims the Bulldog's 500 price cannot be met, so its buy button is expected
            // off; the starting vehicle is listed as Owned with no price.
            Assert.Contains("item5: \"Bulldog\" \"500\" \"A heavy pickup that shrugs off bumps.\" [buyButton (off)]", Look());

            Type("tap item1/buyButton", "wait 0.5");
            Assert.Contains("\"You've purchased Bag of Grims\"", Look());
            // After the purchase 0 coins no longer cover 1,000, so the same bundle's button turns
            // off.
            Assert.Contains("item1: \"Bag of Grims\" \"1,000\" \"100 grims for your garage.\" [buyButton (off)]", Look());
            Assert.Contains("coins 0, grims 100", Look());
            Player server = Await(PlayerService.GetPlayer());
            // The server must agree with the screen: 0 coins and 100 grims.
            Assert.Equal(new[] { 0, 100 }, new[] { server.coins.value, server.grims.value });

            // Counts the interstitial ads already logged, so leaving the market back to the title
            // can be checked to show none.
            int interstitials = Interstitials();
            Type("tap popUpController/closeButton", "tap laterButton", "tap marketScreenController/returnButton");
            Assert.Contains("GameController TitleState", Look());
            Assert.Equal(interstitials, Interstitials());
        }

        [Fact]
        public void PremiumLootBoxOpensOnlyWhenThePurchaseIsPaid()
        {
            ToTitle();
            Type("tap marketButton", "tap premiumLootBoxButton");
            Assert.Contains("premiumLootBoxPanelController: [returnButton] [playButton]", Look());
            // The prizes panel's images follow the catalog's premium prizes in the same order,
            // matching each sprite name to a prize id.
            Assert.Equal(Game.catalog.GetPrizesByType(PrizeType.Premium).Select(p => p.id),
                UnityEngine.Object.FindObjectOfType<PremiumLootBoxPrizesPanelController>().GetComponentsInChildren<Image>().Select(i => i.sprite.name));

            // The tap alone ends in PaymentDeclined: the server inventory keeps only the starting
            // vehicle and the panel is left unchanged.
            Type("tap playButton", "wait 1");
            Assert.Contains("PaymentDeclined", log.ToString());
            Assert.Single(Await(PlayerService.GetPlayer()).inventory.vehicles);
            Assert.Contains("premiumLootBoxPanelController: [returnButton] [playButton]", Look());

            // A balance the game has not read yet, to see that closing shows the server's.
            CurrencyService.AddCurrency(CurrencyCode.CO, 100);
            // A null prize marks the first pass; the loop ends once a shown prize carries item
            // ids.
            CatalogPrize prize = null;
            // Paid boxes until a vehicle comes out, each prize credited as it is shown.
            for (int boxes = 0; prize == null || prize.itemsIds == null; boxes++)
            {
                // Caps the loop at 40 boxes, so a long run of currency prizes fails the test
                // instead of looping forever.
                Assert.True(boxes < 40);
                // okButton closes the panel at the end of each pass, so later passes reopen it.
                if (boxes > 0) Type("tap premiumLootBoxButton");
                // Balances and vehicle ids are captured before the purchase, so the prize's effect
                // can be measured against them.
                int[] balance = { Game.player.coins.value, Game.player.grims.value };
                string[] vehicles = Game.player.inventory.vehicles.Select(v => v.id).ToArray();
                // Completes the box's store purchase through the listener's test hook, the payment
                // that the plain tap earlier did not get.
                CodelessIAPStoreListener.Instance.CompletePurchaseForTest("rc_chase_loot_box_01");
                Type("wait 1");
                // One second in, the play button is off while the box is opening.
                Assert.Contains("[playButton (off)]", Look());
                Type("wait 1");
                // Finds the shown prize by its name and description on screen; Single fails if no
                // catalog premium prize matches or more than one does.
                prize = Game.catalog.GetPrizesByType(PrizeType.Premium).Single(p => Look().Contains("prizePanel: \"" + p.displayName + "\" \"" + p.description + "\""));
                // A prize without currency counts as zero coins, so a vehicle-only prize must
                // leave both balances unchanged.
                Currency won = prize.currency ?? new Currency(CurrencyCode.CO, 0);
                // Only the matching balance grows: with 100 coins and 0 grims, a 50-grim prize
                // must leave 100 coins and 50 grims.
                Assert.Equal(new[] { balance[0] + (won.code == CurrencyCode.CO ? won.value : 0), balance[1] + (won.code == CurrencyCode.GR ? won.value : 0) },
                    new[] { Game.player.coins.value, Game.player.grims.value });
                // Vehicle ids not present in the earlier list are the ones this box added.
                List<string> added = Game.player.inventory.vehicles.Select(v => v.id).Where(id => !vehicles.Contains(id)).ToList();
                Assert.Equal(vehicles.Length + added.Count, Game.player.inventory.vehicles.Count);
                // The count check just above rules out extra or duplicate entries, and this one
                // requires exactly one new vehicle for an item prize and none for a currency
                // prize.
                Assert.Equal(prize.itemsIds == null ? 0 : 1, added.Count);

                Type("tap okButton");
                Player server = Await(PlayerService.GetPlayer());
                Assert.DoesNotContain("premiumLootBoxPanelController", Look());
                // The market writes grims without a thousands separator.
                Assert.Contains(string.Format("marketScreenController: \"{0:n0}\" \"{1}\"", server.coins.value, server.grims.value), Look());
                // The game's vehicle list must match the server's after each box.
                Assert.Equal(server.inventory.vehicles.Count, Game.player.inventory.vehicles.Count);
            }
        }

        [Fact]
        public void ThePremiumPrizePanelWaitsForEachNewPrizeAndClosesOnce()
        {
            ToTitle();
            Type("tap marketButton", "tap premiumLootBoxButton");
            // Passing true lets the search find the prize panel while it is inactive.
            PremiumLootBoxPrizePanelController panel = UnityEngine.Object.FindObjectOfType<PremiumLootBoxPanelController>().GetComponentInChildren<PremiumLootBoxPrizePanelController>(true);
            // One counter per showing, so the callback handed to each Show call is counted on its
            // own.
            int[] closes = new int[2];
            foreach (int showing in new[] { 0, 1 })
            {
                // As an opened box does when the server's answer comes after the animation.
                panel.Show(() => closes[showing]++);
                Type("wait 0.2");
                // Before SetPrize the panel shows no prize text, even after the 0.2-second wait.
                Assert.DoesNotContain("prizePanel:", Look());
                // The first and then the second premium prize from the catalog, so each showing
                // has a different prize.
                CatalogPrize prize = Game.catalog.GetPrizesByType(PrizeType.Premium)[showing];
                panel.SetPrize(prize);
                Type("wait 0.2");
                Assert.Contains("prizePanel: \"" + prize.displayName + "\"", Look());
                Type("tap okButton");
            }
            // Each callback ran exactly once: the first showing's close did not run again during
            // the second showing.
            Assert.Equal(new[] { 1, 1 }, closes);
            // Closing the box ends its hold on the store's static purchase event.
            Type("tap premiumLootBoxPanelController/returnButton");
        }

        [Fact]
        public void GarageWrapsAtBothEndsWithButtonsAndSwipes()
        {
            ToTitle();
            // The garage opens on Roadkill 69; previous from there wraps round to Phantom.
            Type("tap playButton", "tap previousVehicleButton");
            Assert.Contains("\"Phantom\"", Look());
            // A left swipe from Phantom wraps forward to Roadkill 69 and a right swipe goes back,
            // the same moves the next and previous buttons make.
            Type("swipe left");
            Assert.Contains("\"Roadkill 69\"", Look());
            Type("swipe right");
            Assert.Contains("\"Phantom\"", Look());
            Type("tap nextVehicleButton");
            Assert.Contains("\"Roadkill 69\"", Look());
        }

        [Fact]
        public void GrimsShortOfThePriceOpenTheNoCoinsPanelThatLeadsToTheMarketAndBack()
        {
            ToTitle();
            // With no grims given, Bulldog's 500 price cannot be paid.
            Type("tap playButton", "tap nextVehicleButton", "tap buyVehicleButton", "wait 0.5");
            Assert.Contains("noCoinsPanelController: [buyCoinsButton] [returnButton]", Look());
            Assert.DoesNotContain("You've purchased", Look());
            // The refused purchase leaves the server with only the starting vehicle.
            Assert.Single(Await(PlayerService.GetPlayer()).inventory.vehicles);

            Type("tap buyCoinsButton");
            Assert.Contains("GameController MarketState", Look());
            int interstitials = Interstitials();
            Type("tap marketScreenController/returnButton");
            Assert.Contains("GameController VehicleSelectionState", Look());
            // Unlike leaving the market to the title screen, returning from it to the garage shows
            // exactly one interstitial.
            Assert.Equal(interstitials + 1, Interstitials());
        }

        [Fact]
        public void PassedLevelsUnlockLevelsAndPowerUps()
        {
            ToTitle();
            // Sets the running game's level list in memory just before the map is opened from it.
            Game.player.playerData.progressionData.levels = new List<LevelData>
            {
                new LevelData(LevelID.Level01) { status = LevelStatus.Complete },
                new LevelData(LevelID.Level02) { status = LevelStatus.Passed },
            };
            Type("tap playButton", "tap selectButton");
            // With level 1 Complete and level 2 Passed, levels 2 and 3 show as available and level
            // 4 stays locked.
            Assert.Contains("\"1 complete\" \"2 available\" \"3 available\" \"4 locked\"", Look());
            Type("tap Level04");
            // A tap on a locked level opens no panel.
            Assert.DoesNotContain("levelSelectedPanelController", Look());

            // 120 coins cover Turbo at 100 but not Shield at 150, which is why one buy button is
            // on and the other off.
            Give(CurrencyCode.CO, 120);
            // A second click while the first bounce runs still leaves the button at its own scale.
            Type("tap marketButton", "tap powerUpsPanelButton", "wait 0.1", "tap powerUpsPanelButton", "wait 0.5");
            // After both bounces the button must be back at scale one on every axis.
            Assert.Equal(UnityEngine.Vector3.one, UnityEngine.Object.FindObjectsOfType<Button>().Single(b => b.name == "powerUpsPanelButton").transform.localScale);
            Assert.Contains("item1: \"Turbo\" \"100\" \"A burst of speed for a few seconds.\" [buyButton]", Look());
            Assert.Contains("item2: \"Shield\" \"150\" \"Takes one hit for you.\" [buyButton (off)]", Look());
            // Bomb and Invincibility show their unlock levels in place of a description, and both
            // buy buttons stay off.
            Assert.Contains("item3: \"Bomb\" \"200\" \"Locked Til Level 4\" [buyButton (off)]", Look());
            Assert.Contains("item4: \"Invincibility\" \"300\" \"Locked Til Level 7\" [buyButton (off)]", Look());
        }

        [Fact]
        public void StoreTabGoesToTheUnpaidStoreAndHidesOwnedNoAds()
        {
            ToTitle();
            Type("tap marketButton", "tap iapItemsPanelButton");
            Assert.Contains("item1: \"Pile of Coins\" \"0.99\"", Look());
            Assert.Contains("item3: \"Vault of Coins\" \"9.99\"", Look());
            Assert.Contains("item4: \"No Ads\" \"2.99\"", Look());

            // The store declines the coins_01 payment: no pop-up opens and the server keeps 0
            // coins.
            Type("tap item1/buyButton", "wait 0.5");
            Assert.Contains("Product: 'coins_01', PurchaseFailureReason: PaymentDeclined", log.ToString());
            Assert.DoesNotContain("popUpController", Look());
            Assert.Equal(0, Await(PlayerService.GetPlayer()).coins.value);

            // noAds is set in memory only; switching tabs away and back rebuilds the list without
            // the No Ads item.
            Game.player.playerData.noAds = true;
            Type("tap vehiclesPanelButton", "tap iapItemsPanelButton");
            Assert.DoesNotContain("No Ads", Look());

            // Searching with true includes inactive buttons, and the restore button's click
            // handlers are invoked directly without a tap.
            UnityEngine.Object.FindObjectOfType<MarketPanelsController>().GetComponentsInChildren<Button>(true)
                .Single(b => b.name == "restorePurchasesButton").onClick.Invoke();
            Assert.Contains("RestorePurchases FAIL. Not supported on this platform", log.ToString());
        }

        /// <summary>Currency granted on the server and to the running game, as a prize would be.</summary>
        private static void Give(CurrencyCode code, int amount)
        {
            // Both sides receive the same amount, so later checks against the server compare like
            // with like.
            CurrencyService.AddCurrency(code, amount);
            Game.player.IncreaseCurrency(new Currency(code, amount));
            // The 0.2-second wait lets the screen show the new balance before the next step.
            Type("wait 0.2");
        }

        private int Interstitials()
        {
            // Counts log lines that begin with the interstitial marker; each call reads the whole
            // log, so callers compare two counts rather than reading one.
            return log.ToString().Split('\n').Count(l => l.StartsWith("[Ads] interstitial shown"));
        }
    }
}
