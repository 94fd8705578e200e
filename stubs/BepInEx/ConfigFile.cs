// Stand-in for BepInEx's ConfigFile: one plug-in's settings, kept as a text file of "[Section]"
// lines, each followed by its settings as a "# description" line and a "Key = value" line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<ConfigDefinition, ConfigEntryBase> entries = new Dictionary<ConfigDefinition, ConfigEntryBase>();

        /// <summary>Values the file held when the plug-in started, by "section\nkey".</summary>
        private readonly Dictionary<string, string> stored = new Dictionary<string, string>();

        internal ConfigFile(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            string section = "";
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]")) section = line.Substring(1, line.Length - 2);
                else if (equals > 0 && !line.StartsWith("#"))
                    stored[section + "\n" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
        }

        public ICollection<ConfigDefinition> Keys => entries.Keys;

        public ConfigEntryBase this[ConfigDefinition key] => entries[key];

        /// <summary>Makes the setting, takes the value the file holds for it if any, and saves, so a
        /// new setting shows in the file for the player to edit.</summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var entry = new ConfigEntry<T>(new ConfigDefinition(section, key), defaultValue, description);
            if (stored.TryGetValue(section + "\n" + key, out string text))
                entry.Value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            entries[entry.Definition] = entry;
            Save();
            return entry;
        }

        /// <summary>Writes every bound setting, grouped by section.</summary>
        public void Save()
        {
            var text = new StringBuilder();
            foreach (var section in entries.Values.GroupBy(e => e.Definition.Section))
            {
                text.Append('[').Append(section.Key).Append("]\n");
                foreach (ConfigEntryBase entry in section)
                {
                    string value = entry.BoxedValue is bool on ? (on ? "true" : "false")
                        : Convert.ToString(entry.BoxedValue, CultureInfo.InvariantCulture);
                    text.Append("# ").Append(entry.Description).Append('\n')
                        .Append(entry.Definition.Key).Append(" = ").Append(value).Append('\n');
                }
            }
            File.WriteAllText(path, text.ToString());
        }
    }
}
