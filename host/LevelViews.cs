using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Scene data of the level's screens and panels: the tutorial panels with their continue
    /// buttons, the life panels, the direction arrows, the input and power-up panels saved hidden,
    /// and the parents the code shows and hides around timers, amounts and the chest's prize. Hold
    /// buttons carry a Button graphic, so `look` lists them.
    /// </summary>
    public static class LevelViews
    {
        public static void Fill(GameController game)
        {
            ViewController view = game.viewController;
            Tutorial(view.tutorialScreenController);

            Transform input = view.levelScreenController.transform.Find("inputPanelController");
            foreach (Transform button in input)
            {
                Wiring.Add<Button>(button.gameObject);
            }
            Transform powerUps = input.parent.Find("powerUpsPanelController");
            input.gameObject.SetActive(false);
            powerUps.gameObject.SetActive(false);
            foreach (string powerUp in new[] { "turbo", "shield", "bomb", "invincibility" })
            {
                Under(powerUps.Find(powerUp + "AmountText"), powerUp + "Amount", powerUps.Find(powerUp + "Button"));
            }

            LivesPanelController lives = view.levelScreenController.GetComponentInChildren<LivesPanelController>(true);
            List<GameObject> lifePanels = Enumerable.Range(1, 3).Select(i => Wiring.Make<Image>("life" + i, lives.transform).gameObject).ToList();
            Wiring.Set(lives, "lifePanels", lifePanels);
            Wiring.Set(lives, "lifePanelsImages", lifePanels.Select(panel => Wiring.Make<Image>("fill", panel.transform)).ToList());

            Under(view.gameOverScreenController.transform.Find("timerText"), "timer", view.gameOverScreenController.transform);
            Transform complete = view.levelCompleteScreenController.transform;
            Under(complete.Find("prizePanelController/timerText"), "timer", complete.Find("prizePanelController"));
            Transform chest = complete.Find("chestPanelController");
            foreach (string part in new[] { "prizeThumb", "prizeText", "returnButton", "okButton" })
            {
                chest.Find(part).SetParent(chest.Find("prizePanel"), false);
            }
            chest.gameObject.SetActive(false);

            DirectionalArrowsController arrows = game.levelController.directionalArrowsController;
            arrows.arrows = Enumerable.Range(1, Config.TotalLevelTotemAmount).Select(i => new GameObject("arrow" + i)).ToList();
            arrows.arrows.ForEach(arrow => arrow.transform.SetParent(arrows.transform, false));
        }

        /// <summary>What the road shows while a level is on screen: the hearts, where the arrows point, the rivals in sight.</summary>
        public static string Look()
        {
            LivesPanelController lives = Commands.Active<LivesPanelController>().FirstOrDefault();
            if (lives == null)
            {
                return "";
            }
            DirectionalArrowsController arrows = LevelController.Instance.directionalArrowsController;
            List<Image> hearts = lives.GetComponentsInChildren<Image>().Where(image => image.name == "fill").ToList();
            List<string> targets = arrows.arrows.Select((a, i) => a.activeInHierarchy && i < arrows.targets.Count ? arrows.targets[i].name : null).Where(n => n != null).ToList();
            return "lives " + hearts.Count(heart => heart.fillAmount == 1f) + "/" + hearts.Count
                + (targets.Any() ? ", arrows to " + string.Join(" ", targets) : ", no arrows")
                + ", rivals " + Commands.Active<AIVehicleBehaviour>().Count(rival => rival.transform.Find("mainCollider").GetComponent<Collider>().enabled)
                + ", steer " + InputSystem.Instance.inputData.steer.ToString("0.##") + ", brake " + InputSystem.Instance.inputData.brake.ToString("0.##") + Environment.NewLine;
        }

        /// <summary>Three panels: steering (hold left and right to go on), the totems, the pick-ups and power-ups.</summary>
        private static void Tutorial(TutorialScreenController tutorial)
        {
            var panels = new[]
            {
                new { name = "steerTutorialPanel", text = "Hold left or right to steer, both to brake", buttons = new[] { "leftButton", "rightButton" } },
                new { name = "totemsTutorialPanel", text = "Light the three totems, then drive back to base", buttons = new[] { "continueButton" } },
                new { name = "powerUpsTutorialPanel", text = "Grab grims and chests, fire power-ups, dodge the rivals", buttons = new[] { "continueButton" } },
            };
            Wiring.Set(tutorial, "tutorialPanels", panels.Select(p =>
            {
                TutorialPanelController panel = Wiring.Make<TutorialPanelController>(p.name, tutorial.transform);
                Wiring.Make<Text>("text", panel.transform).text = p.text;
                Transform continuePanel = panel.transform.Find("continuePanel");
                Wiring.Set(panel, "continueButtons", p.buttons.Select(b => Wiring.Add<ButtonController>(Wiring.Make<Button>(b, continuePanel).gameObject)).ToList());
                panel.gameObject.SetActive(false);
                return panel;
            }).ToList());
        }

        /// <summary>Puts the element under a new object named name, which the code shows and hides as its parent.</summary>
        private static void Under(Transform element, string name, Transform parent)
        {
            GameObject holder = new GameObject(name, typeof(RectTransform));
            holder.transform.SetParent(parent, false);
            element.SetParent(holder.transform, false);
        }
    }
}
