/*
 * Calls the game's services and systems directly against the game server and reads their promises
 * after stepping the engine with Commands.Wait. Most tests start with LogIn, which signs in with a
 * fixed custom id and loads the catalog. Funded then adds currency on the server and reloads the
 * player, so the local and server balances start equal. Checks compare the local Player that the
 * systems change with a fresh PlayerService read, so both copies must agree after each step.
 * Answer yields null on success, the rejection message on failure, or "no answer" when nothing
 * settled in time.
 */
using System;
using System.Linq;
using Host;
using RSG;
using Xunit;

namespace GameTests
{
    /// <summary>Issue 3: the game's services and systems against the game server, as the game calls them.</summary>
    public class ServerTests : Play
    {
        [Fact]
        public void LoginThenTheFiveLoadsOfDataInit()
        {
            Catalog catalog = LogIn();
            // Vehicles are listed in the VehicleID enum's order.
            Assert.Equal(Enum.GetNames(typeof(VehicleID)), catalog.vehicles.Select(v => v.id));
            Assert.Equal(0, catalog.GetVehicleByID(VehicleID.Roadkill69).price.value);
            // The first vehicle, Roadkill 69, is free; every other vehicle costs a positive number
            // of grims.
            Assert.All(catalog.vehicles.Skip(1), v => Assert.True(v.price.code == CurrencyCode.GR && v.price.value > 0));
            Assert.Equal(Enum.GetNames(typeof(PowerUpID)), catalog.powerUps.Select(p => p.id));
            Assert.All(catalog.powerUps, p => Assert.Equal(CurrencyCode.CO, p.price.code));
            Assert.NotEmpty(catalog.currencyBundles);
            Assert.All(catalog.currencyBundles, b => Assert.True(b.price.value > 0 && b.currency.value > 0));
            Assert.Contains(catalog.iapItems, i => i.type == IAPItemType.CurrencyBundle && i.bundledCurrency.code == CurrencyCode.CO);
            Assert.Contains(catalog.iapItems, i => i.type == IAPItemType.NoAds);
            Assert.Equal(IAPItemType.LootBox, catalog.GetIAPItemByID(LootBoxID.rc_chase_loot_box_01.ToString()).type);
            Assert.NotNull(catalog.GetLootBoxByID(LootBoxID.ChestLootBox));
            // At least one power-up prize carries item ids.
            Assert.NotEmpty(catalog.GetPrizesByType(PrizeType.PowerUp).Where(p => p.itemsIds.Count > 0));
            // Every premium prize pays currency, items or both, which the premium loot box loop in
            // the menu tests relies on to match a prize.
            Assert.All(catalog.GetPrizesByType(PrizeType.Premium), p => Assert.True(p.currency != null || p.itemsIds != null));

            PublisherData publisher = Await(PublisherDataService.GetPublisherData());
            Assert.StartsWith("https://", publisher.storeURL);
            Assert.NotEmpty(publisher.moreGamesPanelData);
            Assert.True(publisher.rateUsPanelData.maxPowerUpPurchasePrompts > 0);

            RulesData rules = Await(RulesDataService.GetRulesData());
            Assert.True(rules.GetRulesPowerUpDataByID(PowerUpID.Bomb.ToString()).ratio > 0);

            Player player = Await(PlayerService.GetPlayer());
            Assert.True(player.inventory.IsEmpty);
            Assert.True(player.playerData.progressionData.IsNewPlayer);
            Assert.Equal(0, player.playerData.analyticsData.totalSessions);
            // A freshly logged-in player has an empty inventory, no progression or sessions, and
            // zero coins and grims.
            Assert.Equal(new[] { 0, 0 }, new[] { player.coins.value, player.grims.value });

            ContentData content = Await(ContentDataService.GetContentData());
            // Every tip has a thumbnail id.
            Assert.All(content.tips, tip => Assert.False(string.IsNullOrEmpty(tip.thumbID)));
            Assert.NotEmpty(content.totemTitles);
        }

        [Fact]
        public void ANewPlayerIsGivenRoadkill69Once()
        {
            LogIn();
            Player player = Await(PlayerService.GetPlayer());
            Assert.True(InitialInventorySystem.CanApply(player.inventory));
            // Apply returns the new inventory, which is stored on the local player.
            player.inventory = Await(InitialInventorySystem.Apply(player));
            Assert.Equal(new[] { VehicleID.Roadkill69.ToString() }, player.inventory.vehicles.Select(v => v.id));

            Player next = Await(PlayerService.GetPlayer());
            // A fresh read already holds the vehicle, so CanApply is false and a second grant is
            // not made.
            Assert.False(InitialInventorySystem.CanApply(next.inventory));
            Assert.Single(next.inventory.vehicles);
        }

        [Fact]
        public void MarketPurchasesChangeTheBalancesAndOneTheBalanceCannotCoverIsRejected()
        {
            Catalog catalog = LogIn();
            Player player = Funded(500, 600);
            CatalogItem turbo = catalog.GetPowerUpByID(PowerUpID.Turbo);
            CatalogItem vehicle = catalog.GetVehicleByID(VehicleID.Bulldog);
            CatalogIAPItem coins = catalog.iapItems.First(i => i.type == IAPItemType.CurrencyBundle);
            CatalogCurrencyBundle grimsPack = catalog.currencyBundles.First();
            // Started together, as quick taps before the server answers; each answers its own caller.
            Promise[] purchases = new[] { turbo, vehicle, coins, grimsPack }.Select(item => MarketPurchaseSystem.Apply(item, player)).ToArray();
            Assert.All(purchases, purchase => Assert.Null(Answer(purchase)));

            // Coins: 500, minus Turbo's price, plus the IAP bundle's coins (the bundle charges no
            // coins here), minus the grims pack's coin price; grims: 600, minus the vehicle's
            // price, plus the pack's grims.
            int coinsLeft = 500 - turbo.price.value + coins.bundledCurrency.value - grimsPack.price.value;
            int grimsLeft = 600 - vehicle.price.value + grimsPack.currency.value;
            Player server = Await(PlayerService.GetPlayer());
            foreach (Player p in new[] { player, server })
            {
                Assert.Equal(new[] { coinsLeft, grimsLeft }, new[] { p.coins.value, p.grims.value });
                Assert.True(p.inventory.HasPowerUp(turbo.id));
                Assert.True(p.inventory.HasVehicle(vehicle.id));
            }

            // The last vehicle priced above what is left; Last throws if no vehicle is dearer.
            CatalogItem dear = catalog.vehicles.Last(v => v.price.value > grimsLeft);
            // The rejection message starts with "Insufficient funds", and the grims balance stays
            // the same locally and on the server.
            Assert.StartsWith("Insufficient funds", Answer(MarketPurchaseSystem.Apply(dear, player)));
            server = Await(PlayerService.GetPlayer());
            Assert.Equal(new[] { grimsLeft, grimsLeft }, new[] { player.grims.value, server.grims.value });
            Assert.False(player.inventory.HasVehicle(dear.id) || server.inventory.HasVehicle(dear.id));
        }

        [Fact]
        public void UsingAPowerUpConsumesItLocallyAndOnTheServer()
        {
            Catalog catalog = LogIn();
            Player player = Funded(1000, 0);
            Assert.Null(Answer(MarketPurchaseSystem.Apply(catalog.GetPowerUpByID(PowerUpID.Shield), player)));
            // The item is taken from the local inventory, which the purchase system updated.
            Item shield = player.inventory.GetPowerUpByID(PowerUpID.Shield.ToString());

            Assert.True(PowerUpConsumptionSystem.CanApply(shield));
            Assert.Null(Answer(PowerUpConsumptionSystem.Apply(shield, player.inventory)));
            Assert.False(player.inventory.HasPowerUp(shield.id));
            // Once used up, the same item no longer qualifies for consumption.
            Assert.False(PowerUpConsumptionSystem.CanApply(shield));
            Assert.False(Await(PlayerService.GetPlayer()).inventory.HasPowerUp(shield.id));
        }

        [Fact]
        public void EachChestLootBoxYieldsANewChestPrize()
        {
            Catalog catalog = LogIn();
            Player player = Await(PlayerService.GetPlayer());
            Item first = OpenChest(player);
            // Prize instance ids held after the first chest, before the second is opened.
            string[] held = player.inventory.prizes.Select(p => p.instanceID).ToArray();
            Item second = OpenChest(player);

            Assert.Contains(first.instanceID, held);
            // The second chest yields a new prize instance, not one already held.
            Assert.DoesNotContain(second.instanceID, held);
            // Chest prizes are either currency bundles or power-ups.
            Assert.All(new[] { first, second }, prize => Assert.Contains(catalog.GetPrizeByID(prize.id).prizeType, new[] { PrizeType.CurrencyBundle, PrizeType.PowerUp }));
        }

        [Fact]
        public void APaidPremiumLootBoxPrizeIsFoundAndConsumed()
        {
            Catalog catalog = LogIn();
            Player player = Await(PlayerService.GetPlayer());
            // Opens a chest first, so the inventory already holds another prize when the premium
            // one is looked for.
            OpenChest(player);

            // What the premium loot box panel does once the app store reports the box paid.
            Assert.Null(Answer(LootBoxPurchaseSystem.Apply(LootBoxID.rc_chase_loot_box_01.ToString(), player)));
            // PremiumLootBoxSystem finds the premium prize the purchase produced.
            Item prize = Await(PremiumLootBoxSystem.Apply(player, catalog));

            Assert.Equal(PrizeType.Premium, catalog.GetPrizeByID(prize.id).prizeType);
            // The prize is consumed: it is gone from the local inventory and from a fresh server
            // read.
            Assert.DoesNotContain(player.inventory.prizes, p => p.instanceID == prize.instanceID);
            Assert.DoesNotContain(Await(PlayerService.GetPlayer()).inventory.prizes, p => p.instanceID == prize.instanceID);
        }

        [Fact]
        public void PremiumPrizesResolveAfterAFailedOneAndOnceEveryVehicleIsOwned()
        {
            Catalog catalog = LogIn();
            Player player = Await(PlayerService.GetPlayer());
            // A vehicle premium prize item built by hand, with a count of 1.
            Item wheels = new Item(ItemClass.Prize, "PremiumVehiclePrize", null, null, 1);

            // The server session is lost, so buying the vehicle fails; the prizes after it do not wait on it.
            UnityEngine.EngineLoop.Reset();
            Assert.StartsWith("Must be logged in", Answer(PremiumPrizeConsumptionSystem.Apply(wheels, player, catalog)));
            // Logging in again restores the session for the attempts that follow.
            LogIn();
            // One attempt per catalog vehicle; each must resolve, including the later ones when
            // few vehicles remain unowned.
            foreach (CatalogItem vehicle in catalog.vehicles)
            {
                Assert.Null(Answer(PremiumPrizeConsumptionSystem.Apply(wheels, player, catalog)));
            }
            // The player ends owning every catalog vehicle.
            Assert.Equal(catalog.vehicles.Count, player.inventory.vehicles.Count);

            // A jackpot prize applied after every vehicle is owned still resolves.
            Assert.Null(Answer(PremiumPrizeConsumptionSystem.Apply(new Item(ItemClass.Prize, "PremiumJackpotPrize", null, null, 1), player, catalog)));
            // The local player, starting with no coins, now holds 2500, and the server's vehicle
            // count is unchanged.
            Assert.Equal(new[] { 2500, catalog.vehicles.Count }, new[] { player.coins.value, Await(PlayerService.GetPlayer()).inventory.vehicles.Count });
        }

        [Fact]
        public void PlayerDataRoundTripsAndCurrencyIsAddedOnTheServer()
        {
            LogIn();
            // Before any write, reading player data rejects with this exact message, spelling
            // included.
            Assert.Equal("There's been and error getting player's data!", Answer(PlayerDataService.GetPlayerData()));

            PlayerData data = new PlayerData { noAds = true };
            data.analyticsData.totalSessions = 4;
            data.analyticsData.hasRatedUs = true;
            data.settingsData.musicMode = AudioMode.Off;
            // The world is stored as a string and read back through the WorldType property.
            LevelData level = new LevelData(LevelID.Level02) { worldType = WorldType.Desert.ToString(), status = LevelStatus.REWARDED, chest = true };
            level.SetGrims(new[] { CollectableID.Grim1, CollectableID.Grim3 }.ToList());
            data.progressionData.SetLevelData(level);
            // Writes the whole player data object in one call.
            Assert.Null(Answer(PlayerDataService.SetPlayerData(data)));

            PlayerData read = Await(PlayerDataService.GetPlayerData());
            Assert.True(read.noAds);
            Assert.Equal(new object[] { 4, true, AudioMode.Off }, new object[] { read.analyticsData.totalSessions, read.analyticsData.hasRatedUs, read.settingsData.musicMode });
            LevelData saved = Assert.Single(read.progressionData.levels);
            Assert.Equal(new object[] { LevelID.Level02, LevelStatus.REWARDED, true, WorldType.Desert }, new object[] { saved.id, saved.status, saved.chest, saved.WorldType });
            // The grims list survives the round trip unchanged.
            Assert.Equal(level.grims, saved.grims);

            Assert.Null(Answer(CurrencyService.AddCurrency(CurrencyCode.GR, 250)));
            // Currency added on the server shows in a fresh player read.
            Assert.Equal(250, Await(PlayerService.GetPlayer()).grims.value);
        }

        [Fact]
        public void AnalyticsEventsReachTheAnalyticsService()
        {
            FirebaseSystem.LogEvent("title_play_event");
            FirebaseSystem.LogEvent("level_selection_event", "level_index", LevelID.Level03.ToString());
            FirebaseSystem.LogEvent("level_complete_event", "grims", 2);
            // Carriage returns are removed first, so the check holds with either line ending; the
            // trailing newline shows an event without parameters prints nothing after its name.
            Assert.Contains("[Analytics] title_play_event\n", log.ToString().Replace("\r", ""));
            // A parameter prints as name=value after the event name.
            Assert.Contains("[Analytics] level_selection_event level_index=Level03", log.ToString());
            Assert.Contains("[Analytics] level_complete_event grims=2", log.ToString());
        }

        /// <summary>Logs in as the game does and loads the catalog.</summary>
        private static Catalog LogIn()
        {
            Assert.Null(Answer(LoginService.LoginWithCustomID("server-tests")));
            // The catalog is loaded right after a successful login.
            return Await(CatalogService.GetCatalog());
        }

        /// <summary>Adds coins and grims on the server, then loads the player with them.</summary>
        private static Player Funded(int coins, int grims)
        {
            Assert.Null(Answer(CurrencyService.AddCurrency(CurrencyCode.CO, coins)));
            Assert.Null(Answer(CurrencyService.AddCurrency(CurrencyCode.GR, grims)));
            // Returns a fresh server read, so the local player starts with the added amounts.
            return Await(PlayerService.GetPlayer());
        }

        /// <summary>What a level completed with a new chest does: buys the chest box, then finds its prize.</summary>
        private static Item OpenChest(Player player)
        {
            // Buys the chest loot box on the server, then lets LevelCompleteChestSystem find its
            // prize in the player's inventory.
            Assert.Null(Answer(LootBoxPurchaseSystem.Apply(LootBoxID.ChestLootBox.ToString(), player)));
            return Await(LevelCompleteChestSystem.Apply(player));
        }

        /// <summary>Steps until the service answers: null when it resolved, else the rejection's message.</summary>
        private static string Answer(Promise promise)
        {
            // Starts from "no answer", so a promise that does not settle within the 0.2-second
            // step is reported as a failure.
            string error = "no answer";
            promise.Then(() => { error = null; }).Catch(e => { error = e.Message; });
            Commands.Wait(0.2f);
            return error;
        }

        private static string Answer<T>(Promise<T> promise)
        {
            string error = "no answer";
            // The resolved value is ignored; only success or the rejection message matters.
            promise.Then(value => { error = null; }).Catch(e => { error = e.Message; });
            Commands.Wait(0.2f);
            return error;
        }
    }
}
