// The host's part: plays Unity for the game. It builds the scenes the game asks for, runs frames
// at a fixed frame time and takes the typed commands of README.md ("Typed commands"), one a
// line, on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            var game = new Game();
            game.Boot();
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Console.Write(game.Command(line));
            }
        }
    }

    /// <summary>
    /// The typed commands, as public methods the tests call too.
    /// </summary>
    public class Game
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>
        /// Points the game's data at the repository's src/ folder (found from the working
        /// directory, else from the program's) unless given another, then builds the first scene.
        /// </summary>
        public void Boot(string dataPath = null)
        {
            Host.ResetWorld();
            Application.dataPath = dataPath ?? Path.Combine(Repository(Environment.CurrentDirectory) ?? Repository(AppContext.BaseDirectory), "src");
            Scenes.Register();
            Host.Build(Scenes.Start);
        }

        /// <summary>The nearest folder, from dir up, that holds src/Game.csproj; null if none.</summary>
        public static string Repository(string dir)
        {
            while (dir != null && !File.Exists(Path.Combine(dir, "src", "Game.csproj"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        public string Command(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "": return "";
                case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); return "";
                case "click": return Click(rest) ? "" : $"nothing to click: {rest}\n";
                case "set":
                    string[] pair = rest.Split('=', 2);
                    return pair.Length == 2 && Set(pair[0].Trim(), pair[1].Trim()) ? "" : $"nothing to set: {rest}\n";
                case "show": return Show();
                case "console": return Opencoding.Console.DebugConsole.Run(rest) + "\n";
                case "pause": Pause(rest == "on"); return "";
                case "resize":
                    string[] size = rest.Split(' ');
                    Resize(int.Parse(size[0]), int.Parse(size[1]));
                    return "";
                case "quit": Application.Quit(); return "";
                default: return $"unknown command: {line}\n";
            }
        }

        public void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !Host.QuitRequested; i++) Host.RunFrame(FrameTime);
        }

        /// <summary>
        /// Presses the mouse for a frame, releases, then fires the button (or flips the toggle)
        /// named, as Unity does on the release, and runs a frame.
        /// </summary>
        public bool Click(string name)
        {
            GameObject target = Find(name, go => go.GetComponent<Button>() || go.GetComponent<Toggle>());
            if (!target) return false;

            Host.SetMouse(true, target.transform.position);
            Host.RunFrame(FrameTime);
            Host.SetMouse(false, target.transform.position);
            var toggle = target.GetComponent<Toggle>();
            if (toggle) toggle.isOn = !toggle.isOn;
            else if (target.GetComponent<Button>().interactable) target.GetComponent<Button>().onClick.Invoke();
            Host.RunFrame(FrameTime);
            return true;
        }

        public bool Set(string name, string value)
        {
            GameObject target = Find(name, go => go.GetComponent<Slider>() || go.GetComponent<Toggle>() || go.GetComponent<TMP_InputField>());
            if (!target) return false;

            if (target.GetComponent<Slider>()) target.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
            else if (target.GetComponent<Toggle>()) target.GetComponent<Toggle>().isOn = value == "on" || value == "true";
            else target.GetComponent<TMP_InputField>().text = value;
            Host.RunFrame(FrameTime);
            return true;
        }

        public void Pause(bool on)
        {
            Host.SendMessageToAll("OnApplicationPause", on);
            Host.RunFrame(FrameTime);
        }

        /// <summary>
        /// The window changes size: the objects that stretch with it first, then the message.
        /// </summary>
        public void Resize(int width, int height)
        {
            foreach (string path in new[] { "[UI]/MasterCanvas", "[UI]/MasterCanvas/Background" })
            {
                var rect = GameObject.Find(path)?.GetComponent<RectTransform>();
                if (rect) rect.sizeDelta = new Vector2(width, height);
            }
            Host.Resize(width, height);
            Host.RunFrame(FrameTime);
        }

        /// <summary>
        /// The screen: each active object that shows text, the active buttons, what each audio
        /// source plays and the mixer's parameters.
        /// </summary>
        public string Show()
        {
            var text = new StringBuilder();
            foreach (var (go, path) in Objects())
            {
                string shown = go.GetComponent<TextMeshProUGUI>()?.text ?? go.GetComponent<Text>()?.text ?? go.GetComponent<TMP_InputField>()?.text;
                if (!string.IsNullOrEmpty(shown)) text.AppendLine($"{path}: {shown}");
                if (go.GetComponent<Button>()) text.AppendLine($"[button] {path}");
                if (go.GetComponent<Toggle>()) text.AppendLine($"[toggle] {path}: {(go.GetComponent<Toggle>().isOn ? "on" : "off")}");
                if (go.GetComponent<Slider>()) text.AppendLine($"[slider] {path}: {go.GetComponent<Slider>().value.ToString(CultureInfo.InvariantCulture)}");
                var animator = go.GetComponent<Animator>();
                if (animator && animator.LastPlayed != null) text.AppendLine($"[animation] {path}: {animator.LastPlayed}");
                foreach (var source in go.GetComponents<AudioSource>())
                {
                    if (source.isPlaying) text.AppendLine($"[audio] {path}: {source.clip.name}{(source.loop ? " (loop)" : "")}");
                }
            }
            foreach (var parameter in Scenes.Mixer.Parameters)
            {
                text.AppendLine($"[mixer] {parameter.Key} = {parameter.Value.ToString("0.##", CultureInfo.InvariantCulture)}");
            }
            return text.ToString();
        }

        /// <summary>
        /// The first active object, in hierarchy order, whose path ends with name or whose label
        /// reads name; "name#k" takes the k-th.
        /// </summary>
        public static GameObject Find(string name, Func<GameObject, bool> kind)
        {
            int k = 1;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k)) name = name.Substring(0, hash);
            return Objects().Where(o => kind(o.go) && (o.path == name || o.path.EndsWith("/" + name) || Label(o.go) == name))
                .Select(o => o.go).Skip(k - 1).FirstOrDefault();
        }

        private static string Label(GameObject go)
        {
            return (go.GetComponent<TextMeshProUGUI>() ?? go.transform.Find("label")?.GetComponent<TextMeshProUGUI>())?.text;
        }

        /// <summary>
        /// Every active object with its path, depth first, roots in creation order.
        /// </summary>
        public static IEnumerable<(GameObject go, string path)> Objects()
        {
            var stack = new Stack<(Transform, string)>(Host.Roots.Where(r => r.activeSelf).Reverse().Select(r => (r.transform, r.name)));
            while (stack.Count > 0)
            {
                var (t, path) = stack.Pop();
                yield return (t.gameObject, path);
                for (int i = t.childCount - 1; i >= 0; i--)
                {
                    Transform child = t.GetChild(i);
                    if (child.gameObject.activeSelf) stack.Push((child, path + "/" + child.name));
                }
            }
        }
    }
}
