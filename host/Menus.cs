using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Scene data of the menu screens: garage, level map, market and premium loot box.
    /// </summary>
    public static class Menus
    {
        /// <summary>Tiles laid out in each market tab: as many as its longest list.</summary>
        private const int MarketTiles = 9;

        public static void Fill(GameController game)
        {
            ViewController view = game.viewController;

            // Garage: a swipe area behind the vehicle; the no-coins panel is saved hidden.
            Transform garage = view.vehicleSelectionScreenController.transform;
            Wiring.Make<TPM.SwipePanelController>("swipePanel", garage);
            garage.Find("noCoinsPanelController").gameObject.SetActive(false);

            LevelMap(view.levelSelectionScreenController);
            Market(view.marketScreenController);
            PremiumLootBox(view.premiumLootBoxPanelController);
        }

        /// <summary>One button per level along the scrolled map, each showing a locked, available or complete panel.</summary>
        private static void LevelMap(LevelSelectionScreenController map)
        {
            ScrollRect scroll = map.transform.Find("scrollRect").GetComponent<ScrollRect>();
            scroll.content = Wiring.Make<RectTransform>("content", scroll.transform);
            Wiring.Set(map, "levelSelectionButtonControllers", Enum.GetValues(typeof(LevelID)).Cast<LevelID>().Select(id =>
            {
                LevelSelectionButtonController level = Wiring.Make<LevelSelectionButtonController>(id.ToString(), scroll.content);
                level.transform.localPosition = new Vector3((int)id % 2 == 0 ? -150f : 150f, -250f * (int)id, 0f);
                foreach (string status in new[] { "locked", "available", "complete" })
                {
                    level.transform.Find(status + "Panel").gameObject.AddComponent<Text>().text = ((int)id + 1) + " " + status;
                }
                return level;
            }).ToList());

            Transform selected = map.transform.Find("levelSelectedPanelController");
            selected.SetParent(scroll.content, false);
            ((RectTransform)selected).sizeDelta = new Vector2(500f, 300f);
            Wiring.Set(map, "levelSelectedExitButtons", new[] { Wiring.Make<Button>("closeButton", selected) }.ToList());
        }

        /// <summary>Each tab lays out its item tiles.</summary>
        private static void Market(MarketScreenController market)
        {
            MarketPanelsController panels = market.GetComponentInChildren<MarketPanelsController>(true);
            foreach (MarketPanelController panel in panels.GetComponentsInChildren<MarketPanelController>(true))
            {
                Wiring.Set(panel, "itemPanelControllers", Enumerable.Range(1, MarketTiles)
                    .Select(i => Wiring.Make<MarketItemPanelController>("item" + i, panel.transform)).ToList());
            }
        }

        /// <summary>An image per premium prize; the won prize's texts and buttons sit in its prize panel, saved hidden.</summary>
        private static void PremiumLootBox(PremiumLootBoxPanelController box)
        {
            PremiumLootBoxPrizesPanelController prizes = box.GetComponentInChildren<PremiumLootBoxPrizesPanelController>(true);
            Wiring.Set(prizes, "prizesImages", Enumerable.Range(1, 4).Select(i => Wiring.Make<Image>("prize" + i, prizes.transform)).ToList());

            PremiumLootBoxPrizePanelController won = box.GetComponentInChildren<PremiumLootBoxPrizePanelController>(true);
            Transform prizePanel = won.transform.Find("prizePanel");
            foreach (string name in new[] { "prizeDisplayNameText", "prizeDescriptionText", "prizeImage", "okButton", "returnButton" })
            {
                won.transform.Find(name).SetParent(prizePanel, false);
            }
            won.gameObject.SetActive(false);
        }
    }
}
