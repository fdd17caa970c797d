using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the start program does, on a fresh engine and a fresh data folder, and
    /// drives it with the start program's typed commands.
    /// </summary>
    public abstract class Play : IDisposable
    {
        protected Play()
        {
            EngineLoop.Reset();
            string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
            Commands.Start();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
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

        /// <summary>A first run: accept the privacy notice and wait for the title screen.</summary>
        protected static void ToTitle()
        {
            Type("wait 1.5", "tap acceptButton", "wait 3");
        }

        protected static GameController GameController
        {
            get { return UnityEngine.Object.FindObjectOfType<GameController>(); }
        }
    }
}
