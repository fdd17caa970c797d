/*
 * Checks the level, progression, inventory and catalog rules directly on the game's classes,
 * without tapping through screens. The level test builds an inactive holder with child components,
 * so LevelController can be checked without its scene. The progression test takes one level's
 * stored data through completed, grims-rewarded, chest-rewarded and worse-replay states. At each
 * step it calls LevelCompleteSystem on a finished play before saving the result. The inventory and
 * catalog tests log in and load the catalog through services. Answer turns each promise into null,
 * its rejection message, or "no answer" after stepping the engine 0.2 seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>Issue 2: the rules the jobs rest on, through the game's own classes.</summary>
    public class RulesTests : Play
    {
        [Fact]
        public void ALevelIdPicksItsWorldAndStage()
        {
            GameObject holder = new GameObject("holder");
            // The holder is made inactive before any child is added, so the children start
            // inactive too.
            holder.SetActive(false);
            LevelController levelController = Child<LevelController>(holder);
            levelController.worldController = Child<WorldController>(holder);
            // One stage controller per world stage, so any index from id % 10 falls inside the
            // list.
            levelController.worldController.stageControllers = Enumerable.Range(0, Config.TotalWorldStageAmount).Select(i => Child<StageController>(holder)).ToList();
            levelController.level = new Level();

            foreach (LevelID id in Enum.GetValues(typeof(LevelID)))
            {
                levelController.level.id = id;
                levelController.level.SetLevelWorld(id);
                // Level ids are read as tens and units: (int)id / 10 gives the world and (int)id %
                // 10 the stage within it.
                Assert.Equal((WorldType)((int)id / 10), levelController.level.worldType);
                Assert.Equal((int)id % 10, levelController.level.WorldLevelID);
                // CurrentStageController must be the very controller at the stage index, not a
                // copy.
                Assert.Same(levelController.worldController.stageControllers[(int)id % 10], levelController.CurrentStageController);
            }

            Level level = new Level { id = LevelID.Level10 };
            level.SetLevelWorld(level.id);
            level.IncreaseLevelID();
            // Level10 is the last stage of its world: increasing it gives Level11, the first stage
            // (0) of the Snow world.
            Assert.Equal(new object[] { LevelID.Level11, WorldType.Snow, 0 }, new object[] { level.id, level.worldType, level.WorldLevelID });
        }

        [Fact]
        public void AFinishedPlayIsSavedCompletedThenRewardedAndAWorseReplayKeepsIt()
        {
            Level level = new Level { id = LevelID.Level03 };
            level.SetLevelWorld(level.id);
            ProgressionData progression = new ProgressionData();
            // An empty progression counts as a new player.
            Assert.True(progression.IsNewPlayer);

            // LevelStartState stores the attempt before the play; completion compares against it.
            LevelData attempt = new LevelData(level, LevelStatus.Available, 1);
            progression.SetLevelData(attempt);
            // Storing an attempt that is only Available does not open the next level.
            Assert.False(progression.IsLevelAvailable(LevelID.Level04));

            // Apply takes the finished play and the stored data and returns new data; the stored
            // attempt keeps its Available status.
            LevelData completed = LevelCompleteSystem.Apply(Finished(attempt, CollectableID.Grim1), attempt);
            Assert.Equal(LevelStatus.COMPLETED, completed.status);
            Assert.Equal(LevelStatus.Available, attempt.status);
            // A first completion with one grim picked up qualifies for the grims reward.
            Assert.True(LevelCompleteGrimsSystem.CanApply(attempt, completed));
            progression.SetLevelData(completed);
            // Saving COMPLETED data for Level03 opens Level04.
            Assert.True(progression.IsLevelAvailable(LevelID.Level04));

            // A replay picking up grims 2 and 3 but no chest is still COMPLETED.
            LevelData noChest = LevelCompleteSystem.Apply(Finished(completed, CollectableID.Grim2, CollectableID.Grim3), completed);
            Assert.Equal(LevelStatus.COMPLETED, noChest.status);
            Player player = new Player();
            LevelCompleteGrimsSystem.Apply(completed, noChest, player);
            // Between completed (Grim1) and noChest (Grim1 to Grim3) two grims are new, so the
            // player receives 2.
            Assert.Equal(2, player.grims.value);

            LevelData rewarded = LevelCompleteSystem.Apply(Finished(noChest, CollectableID.Chest), noChest);
            // Picking up the chest moves the status to REWARDED, and the chest reward then
            // applies.
            Assert.Equal(LevelStatus.REWARDED, rewarded.status);
            Assert.True(LevelCompleteChestSystem.CanApply(noChest, rewarded));
            progression.SetLevelData(rewarded);

            // A play holding less than the stored data (the guard of LevelCompleteSystem).
            LevelData worse = LevelCompleteSystem.Apply(Finished(null), rewarded);
            Assert.Equal(LevelStatus.REWARDED, worse.status);
            // The result keeps REWARDED and all three grims, and neither reward applies a second
            // time.
            Assert.Equal(3, worse.grims.Count);
            Assert.False(LevelCompleteChestSystem.CanApply(rewarded, worse) || LevelCompleteGrimsSystem.CanApply(rewarded, worse));
            progression.SetLevelData(worse);

            // Four saves for the same level leave one entry, the latest object.
            Assert.Same(worse, Assert.Single(progression.levels));
            Assert.Equal(1, progression.PassedLevelsAmount);
            Assert.True(progression.IsLevelAvailable(LevelID.Level04));
            Assert.False(progression.IsLevelAvailable(LevelID.Level05));
            // Only the next level is open: Level05 stays closed, and Level03 itself no longer
            // counts as available once rewarded.
            Assert.False(progression.IsLevelAvailable(LevelID.Level03));
        }

        [Fact]
        public void TheInventoryCountsPowerUpsAndEachUseTakesOne()
        {
            Assert.Null(Answer(LoginService.LoginWithCustomID("rules-tests")));
            Catalog catalog = Await(CatalogService.GetCatalog());
            // Adds 1000 coins on the server to pay for the two Turbo purchases.
            Assert.Null(Answer(CurrencyService.AddCurrency(CurrencyCode.CO, 1000)));
            CatalogItem turbo = catalog.GetPowerUpByID(PowerUpID.Turbo);
            Assert.Null(Answer(InventoryService.PurchaseItem(turbo.id, turbo.price.code, turbo.price.value)));
            Assert.Null(Answer(InventoryService.PurchaseItem(turbo.id, turbo.price.code, turbo.price.value)));

            Inventory inventory = Await(InventoryService.GetInventory());
            Assert.False(inventory.IsEmpty);
            // The two purchases stack into a single item with amount 2.
            Assert.Equal(2, inventory.GetPowerUpByID(turbo.id).amount);
            Assert.Null(inventory.GetPowerUpByID(PowerUpID.Bomb.ToString()));
            // An absent power-up gives null from the lookup and false from HasPowerUp.
            Assert.False(inventory.HasPowerUp(PowerUpID.Bomb.ToString()));

            // Each use takes one from the same item: 2 becomes 1, then 0.
            foreach (int left in new[] { 1, 0 })
            {
                Item item = inventory.GetPowerUpByID(turbo.id);
                Assert.True(PowerUpConsumptionSystem.CanApply(item));
                Assert.Null(Answer(PowerUpConsumptionSystem.Apply(item, inventory)));
                Assert.Equal(left, item.amount);
            }
            Assert.False(inventory.HasPowerUp(turbo.id));
            // At 0 the power-up is gone locally and in a fresh server read.
            Assert.False(Await(InventoryService.GetInventory()).HasPowerUp(turbo.id));
        }

        [Fact]
        public void CatalogLookupsFindByIdAndTypeAndMissWithNull()
        {
            Assert.Null(Answer(LoginService.LoginWithCustomID("rules-tests")));
            Catalog catalog = Await(CatalogService.GetCatalog());

            // Looking up by the enum and by its string name gives the same object.
            Assert.Same(catalog.GetPrizeByID(PrizeID.RewardedVideoPrize), catalog.GetPrizeByID(PrizeID.RewardedVideoPrize.ToString()));
            foreach (WorldType world in Enum.GetValues(typeof(WorldType)))
            {
                // Each world's level-complete prize id is the world's name followed by
                // LevelCompletePrize, and each pays in coins.
                Assert.Equal(CurrencyCode.CO, catalog.GetPrizeByID(world + PrizeID.LevelCompletePrize.ToString()).currency.code);
            }
            List<CatalogPrize> premium = catalog.GetPrizesByType(PrizeType.Premium);
            Assert.NotEmpty(premium);
            // GetPrizesByType matches a plain filter over all prizes, in the same order.
            Assert.Equal(premium, catalog.prizes.Where(p => p.prizeType == PrizeType.Premium));

            // What the premium prize consumption looks up for a bundled vehicle prize.
            string vehiclePrize = premium.SelectMany(p => p.itemsIds ?? new List<string>()).First();
            // The bundled vehicle id resolves to a catalog prize of type Vehicle.
            CatalogPrize found = Assert.IsType<CatalogPrize>(catalog.GetCatalogItemByID(vehiclePrize));
            Assert.Equal(PrizeType.Vehicle, found.prizeType);
            Assert.Equal(ItemClass.Vehicle, catalog.GetCatalogItemByID(VehicleID.Roadkill69.ToString()).itemClass);
            Assert.Equal(ItemClass.IAPItem, catalog.GetCatalogItemByID(LootBoxID.rc_chase_loot_box_01.ToString()).itemClass);
            // The coin IAP items come back in this order.
            Assert.Equal(new[] { "coins_01", "coins_02", "coins_03" }, catalog.GetIAPItemsByCurrencyCode(CurrencyCode.CO).Select(i => i.id));
            // Lookups by an unknown id return null instead of throwing.
            Assert.Null(catalog.GetCatalogItemByID("Nothing"));
            Assert.Null(catalog.GetPrizeByID("Nothing"));
            Assert.Null(catalog.GetVehicleByID("Nothing"));
        }

        private static T Child<T>(GameObject parent) where T : Component
        {
            // Each child is named after its component type and parented to the holder, so it
            // shares the holder's inactive state.
            GameObject child = new GameObject(typeof(T).Name);
            child.transform.SetParent(parent.transform);
            return child.AddComponent<T>();
        }

        /// <summary>A play started from the stored level data, as LevelStartState does, with the pickups made.</summary>
        private static global::Play Finished(LevelData stored, params CollectableID[] pickups)
        {
            // global:: picks the game's Play type, not this test's base class of the same name.
            global::Play play = new global::Play();
            play.SetLevelData(stored);
            foreach (CollectableID pickup in pickups)
            {
                play.SetCollectableByType(pickup);
            }
            return play;
        }

        /// <summary>
        /// Starts from "no answer", so a promise that neither resolves nor rejects within 0.2
        /// seconds is reported instead of passing as null.
        /// </summary>
        private static string Answer(RSG.Promise promise)
        {
            string error = "no answer";
            promise.Then(() => { error = null; }).Catch(e => { error = e.Message; });
            Commands.Wait(0.2f);
            return error;
        }

        private static string Answer<T>(RSG.Promise<T> promise)
        {
            string error = "no answer";
            // The resolved value is ignored; only success or the rejection message matters.
            promise.Then(value => { error = null; }).Catch(e => { error = e.Message; });
            Commands.Wait(0.2f);
            return error;
        }
    }
}
