// Stand-in for UnityEngine.Debug, Time, Input, Screen and Application (Unity engine): the
// state the host sets (frame time, mouse, screen size, data folder) and the scripts read.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>Writes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>A class, not a static class: the scripts have fields of type Time.</summary>
    public class Time
    {
        /// <summary>The frame time given to Host.RunFrame.</summary>
        public static float deltaTime { get; internal set; }

        /// <summary>Seconds since the world began: the sum of the frame times.</summary>
        public static float time { get; internal set; }
    }

    /// <summary>The mouse as Host.SetMouse left it.</summary>
    public static class Input
    {
        internal static bool _mouseDown;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button) => button == 0 && _mouseDown;
    }

    /// <summary>The window; Host.Resize changes its size.</summary>
    public static class Screen
    {
        public static int width { get; internal set; } = 1920;

        public static int height { get; internal set; } = 1080;

        public static bool fullScreen { get; set; }
    }

    public static class Application
    {
        public static string version => "1.0.0";

        /// <summary>The folder the game's data sits in; set by the host (host-facing setter, not Unity's).</summary>
        public static string dataPath { get; set; } = Environment.CurrentDirectory;

        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        /// <summary>From the machine's UI culture: its neutral language's English name.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                switch (c.TwoLetterISOLanguageName)
                {
                    case "zh": return c.Name.Contains("Hant") || c.Name is "zh-TW" or "zh-HK" or "zh-MO"
                        ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "nb": case "nn": case "no": return SystemLanguage.Norwegian;
                    case "sr": case "hr": case "bs": return SystemLanguage.SerboCroatian;
                }
                while (!c.IsNeutralCulture && !c.Parent.Equals(CultureInfo.InvariantCulture)) c = c.Parent;
                return Enum.TryParse(c.EnglishName.Split(' ')[0], out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>Prints the address on standard output.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        /// <summary>Asks the host to end: sets Host.QuitRequested.</summary>
        public static void Quit() => Host.QuitRequested = true;
    }
}
