using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class LevelTests : Play
    {
        [Fact]
        public void Scratch()
        {
            ToTitle();
            if (Environment.GetEnvironmentVariable("POWER") != null)
            {
                CurrencyService.AddCurrency(CurrencyCode.CO, 5000);
                Type("wait 0.2");
                foreach (var p in new[] { "Turbo", "Shield", "Bomb", "Invincibility", "Turbo" }) { InventoryService.PurchaseItem(p, CurrencyCode.CO, p == "Turbo" ? 100 : p == "Shield" ? 150 : p == "Bomb" ? 200 : 300); Type("wait 0.2"); }
                InventoryService.GetInventory().Then(i => UnityEngine.Object.FindObjectOfType<GameController>().game.player.inventory = i);
                Type("wait 0.2");
            }
            Type("tap playButton", "wait 1", "tap selectButton", "wait 1");
            var gc = UnityEngine.Object.FindObjectOfType<GameController>();
            gc.GetComponent<GameStates.LevelSelectionState>().OnPlayButtonClickEvent((LevelID)Enum.Parse(typeof(LevelID), Environment.GetEnvironmentVariable("LVL") ?? "Level01"));
            string s = "";
            foreach (var cmd in (Environment.GetEnvironmentVariable("CMDS") ?? "").Split(';'))
            {
                if (cmd == "look") s += "---- \n" + Look(); else if (cmd == "scenes") s += "scenes: " + string.Join(",", Enumerable.Range(0, UnityEngine.SceneManagement.SceneManager.sceneCount).Select(i => UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name)) + " active " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " car " + gc.levelController.vehiclesController.CurrentVehicleController?.transform.position + "\n"; else Type(cmd);
            }
            System.IO.File.WriteAllText("/tmp/scratch/out.txt", s + "====\n" + log);
        }
    }
}
namespace GameTests
{
    public class LevelTests2 : Play
    {
        [Fact]
        public void Scratch2()
        {
            SingletonScriptableObject<Config>.Instance.launchMode = LaunchMode.Test;
            SingletonScriptableObject<Config>.Instance.testLevelData = new TestLevelData { worldType = WorldType.Snow, id = LevelID.Level12, vehicleID = VehicleID.Hornet };
            string s = "";
            foreach (var cmd in (Environment.GetEnvironmentVariable("CMDS") ?? "").Split(';'))
            {
                if (cmd == "look") s += "---- \n" + Look(); else Type(cmd);
            }
            System.IO.File.WriteAllText("/tmp/scratch/out2.txt", s + "====\n" + log);
        }
    }
}
