using System;
using System.Collections.Generic;
using UnityEngine;

namespace NORVOTEC
{
    /// <summary>
    /// The localization table: Resources/Localization, a tab-separated text with a header row
    /// "key, language..." and a row per key. Tag 209 loads it; tag 403 switches to another language,
    /// named whatever its case, and relabels every live ILocalization.
    /// </summary>
    public class ProcessingLocalization : ProcessingBase, IReceive<SignalLocalizationsChange>
    {
        public static ProcessingLocalization Default;

        public List<string> Langs = new List<string>();
        public string Lang;

        private readonly Dictionary<string, string[]> table = new Dictionary<string, string[]>();
        private readonly List<ILocalization> localizations = new List<ILocalization>();
        private int _langIDX;

        public void Add(ILocalization localization)
        {
            localizations.Add(localization);
        }

        public void Remove(ILocalization localization)
        {
            localizations.Remove(localization);
        }

        /// <summary>
        /// A key the table lacks, or leaves empty, gives the key itself.
        /// </summary>
        public string GetLocalStringByName(string key)
        {
            if (key != null && table.TryGetValue(key, out string[] row) && _langIDX < row.Length && row[_langIDX] != string.Empty)
            {
                return row[_langIDX];
            }

            return key;
        }

        public void HandleSignal(SignalLocalizationsChange arg)
        {
            switch (arg.tag)
            {
                case Tag.StateSetup:
                    Load();
                    break;
                case Tag.UpdateSettingsData:
                    int idx = Langs.FindIndex(l => string.Equals(l, arg.Name, StringComparison.OrdinalIgnoreCase));
                    // Only a change relabels: the current language named again does nothing.
                    if (idx < 0 || Langs[idx] == Lang) return;

                    _langIDX = idx;
                    Lang = Langs[idx];
                    // Actors destroyed since they registered are dropped.
                    localizations.RemoveAll(l => l is UnityEngine.Object obj && !obj);
                    foreach (ILocalization localization in localizations.ToArray())
                    {
                        localization.UpdateLocalization();
                    }
                    break;
            }
        }

        private void Load()
        {
            var asset = Resources.Load<TextAsset>("Localization");
            string[] lines = asset.text.Replace("\r", "").Split('\n');

            Langs = new List<string>(lines[0].Split('\t'));
            Langs.RemoveAt(0);
            table.Clear();
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split('\t');
                if (cells[0] == string.Empty) continue;

                table[cells[0]] = cells[1..];
            }

            _langIDX = 0;
            Lang = Langs[0];
        }
    }
}
