using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    /// <summary>
    /// Starts the game as the start program does, on a fresh engine and a fresh data folder, and
    /// drives it with the start program's typed commands.
    /// </summary>
    public abstract class Play : IDisposable
    {
        private readonly TextWriter console = Console.Out;

        /// <summary>What the game printed, as the start program shows it.</summary>
        protected readonly StringWriter log = new StringWriter();

        protected Play()
        {
            Console.SetOut(log);
            EngineLoop.Reset();
            string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
            Commands.Start();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_OFFLINE", null);
            Console.SetOut(console);
        }

        /// <summary>
        /// Starts the program again on the same data folder, as a player's next launch; the game
        /// server, being remote, keeps its accounts.
        /// </summary>
        protected static void Relaunch()
        {
            foreach (DontDestroyOnLoad kept in UnityEngine.Object.FindObjectsOfType<DontDestroyOnLoad>())
            {
                UnityEngine.Object.Destroy(kept.gameObject);
            }
            Commands.Start();
        }

        /// <summary>The value a game service answers with, once the server has replied.</summary>
        protected static T Await<T>(RSG.Promise<T> promise)
        {
            T value = default(T);
            promise.Then(result => { value = result; });
            Commands.Wait(0.2f);
            return value;
        }

        protected static void Type(params string[] lines)
        {
            foreach (string line in lines)
            {
                Commands.Run(line);
            }
        }

        protected static string Look()
        {
            return Commands.Look();
        }

        /// <summary>A first run: accept the privacy notice, wait for the title screen and close the cross-promotion panel on it.</summary>
        protected static void ToTitle()
        {
            Type("wait 1.5", "tap acceptButton", "wait 3", "tap crossPromoPanelController/closeButton");
        }

        protected static Game Game
        {
            get { return UnityEngine.Object.FindObjectOfType<GameController>().game; }
        }
    }
}
