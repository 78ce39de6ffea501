using System;
using System.Collections.Generic;
using System.IO;
using NORVOTEC;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A clean world for each test: the engine stand-in reset, the game's data under src/, player
    /// prefs and saves in a fresh folder of the test's own.
    /// </summary>
    public static class World
    {
        public static string Boot()
        {
            Host.ResetWorld();
            Application.dataPath = Path.Combine(Example.Game.Repository(AppContext.BaseDirectory), "src");

            string temp = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(temp);
            Environment.CurrentDirectory = temp;
            PlayerPrefs.FilePath = Path.Combine(temp, "prefs");
            return temp;
        }

        /// <summary>
        /// The example booted in a fresh folder, as a user starts it; "key=value" settings replace
        /// or add config.ini lines in a copy of the game's data, and a key alone removes its line.
        /// </summary>
        public static Example.Game Start(params string[] config)
        {
            string temp = Boot();
            string data = null;
            if (config.Length > 0)
            {
                data = Path.Combine(temp, "data");
                Directory.CreateDirectory(Path.Combine(data, "StreamingAssets", "cfg"));
                Directory.CreateSymbolicLink(Path.Combine(data, "Resources"), Path.Combine(Application.dataPath, "Resources"));
                foreach (string file in Directory.GetFiles(Path.Combine(Application.dataPath, "StreamingAssets")))
                {
                    File.Copy(file, Path.Combine(data, "StreamingAssets", Path.GetFileName(file)));
                }
                var lines = new List<string>(File.ReadAllLines(Path.Combine(Application.dataPath, "StreamingAssets", "cfg", "config.ini")));
                foreach (string setting in config)
                {
                    lines.RemoveAll(l => l.Split('=')[0] == setting.Split('=')[0]);
                    if (setting.Contains('=')) lines.Add(setting);
                }
                File.WriteAllLines(Path.Combine(data, "StreamingAssets", "cfg", "config.ini"), lines);
            }
            var game = new Example.Game();
            game.Boot(data);
            return game;
        }

        /// <summary>
        /// A new start of the example in the same folder, on the same data, to the lobby.
        /// </summary>
        public static Example.Game Restart()
        {
            var game = new Example.Game();
            game.Boot(Application.dataPath);
            game.Wait(20);
            return game;
        }

        /// <summary>
        /// From the start to the lobby, through the first run's profile when there is no save.
        /// </summary>
        public static Example.Game Lobby(string player = "Alice", params string[] config)
        {
            var game = Start(config);
            game.Wait(20);
            if (game.Set("InputField", player))
            {
                game.Click("ButtonYes");
            }
            return game;
        }

        public static T Asset<T>() where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            Toolbox.Add(asset);
            return asset;
        }
    }

    /// <summary>
    /// Records every signal of one type that the game sends.
    /// </summary>
    public class Recorder<T> : ProcessingBase, IReceive<T>
    {
        public readonly List<T> Got = new List<T>();

        public void HandleSignal(T arg)
        {
            Got.Add(arg);
        }
    }
}
