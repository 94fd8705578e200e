// Stand-in for BepInEx 5 (the plug-in loader ROUNDS mods run under): BepInEx.Configuration.ConfigFile —
// a plug-in's settings, kept as a plain text .cfg file in BepInEx's format: "## description" and
// "# Setting type / Default value" comment lines, "[Section]" headers and "Key = Value" lines. The file
// is read when the ConfigFile is made; a value found there is taken when its entry is bound; the whole
// file is written on Save (and, as BepInEx does by default, on every Bind and every value change).
// Lines for entries nobody bound are kept and written back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BepInEx.Logging;

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly BepInPlugin _ownerMetadata;
        private readonly object _ioLock = new object();
        private bool _disableSaving;

        /// <summary>Bound entries, in the order they were bound.</summary>
        protected Dictionary<ConfigDefinition, ConfigEntryBase> Entries { get; } = new Dictionary<ConfigDefinition, ConfigEntryBase>();

        /// <summary>Values read from the file that no entry has claimed yet.</summary>
        protected Dictionary<ConfigDefinition, string> OrphanedEntries { get; } = new Dictionary<ConfigDefinition, string>();

        internal static readonly ManualLogSource ConfigLog = new ManualLogSource("BepInEx");

        public ConfigFile(string configPath, bool saveOnInit, BepInPlugin ownerMetadata)
        {
            if (configPath == null) throw new ArgumentNullException(nameof(configPath));
            _ownerMetadata = ownerMetadata;
            ConfigFilePath = Path.GetFullPath(configPath);

            if (File.Exists(ConfigFilePath)) Reload();
            else if (saveOnInit) Save();
        }

        public string ConfigFilePath { get; }

        public ICollection<ConfigDefinition> Keys
        {
            get { lock (_ioLock) return Entries.Keys.ToArray(); }
        }

        public ConfigEntryBase this[ConfigDefinition key]
        {
            get { lock (_ioLock) return Entries[key]; }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
            => Bind(new ConfigDefinition(section, key), defaultValue, new ConfigDescription(description));

        public ConfigEntry<T> Bind<T>(ConfigDefinition configDefinition, T defaultValue, ConfigDescription configDescription = null)
        {
            if (!TomlTypeConverter.CanConvert(typeof(T)))
                throw new ArgumentException($"Type {typeof(T)} is not supported by the config system. Supported types: {string.Join(", ", TomlTypeConverter.SupportedTypes.Select(x => x.Name))}");

            lock (_ioLock)
            {
                if (Entries.TryGetValue(configDefinition, out var rawEntry))
                    return (ConfigEntry<T>)rawEntry;

                var entry = new ConfigEntry<T>(this, configDefinition, defaultValue, configDescription);
                Entries[configDefinition] = entry;

                if (OrphanedEntries.TryGetValue(configDefinition, out string homelessValue))
                {
                    // Taking the stored value is part of binding, not a change to write back.
                    _disableSaving = true;
                    try { entry.SetSerializedValue(homelessValue); }
                    finally { _disableSaving = false; }
                    OrphanedEntries.Remove(configDefinition);
                }

                Save();
                return entry;
            }
        }

        /// <summary>Reads the file again: bound entries take its values, the rest wait for their Bind.</summary>
        public void Reload()
        {
            lock (_ioLock)
            {
                OrphanedEntries.Clear();
                _disableSaving = true;
                try
                {
                    string currentSection = string.Empty;
                    foreach (string rawLine in File.ReadAllLines(ConfigFilePath))
                    {
                        string line = rawLine.Trim();
                        if (line.StartsWith("#")) continue;

                        if (line.StartsWith("[") && line.EndsWith("]"))
                        {
                            currentSection = line.Substring(1, line.Length - 2);
                            continue;
                        }

                        string[] split = line.Split(new[] { '=' }, 2);
                        if (split.Length != 2) continue;

                        var definition = new ConfigDefinition(currentSection, split[0].Trim());
                        string currentValue = split[1].Trim();
                        if (Entries.TryGetValue(definition, out var entry)) entry.SetSerializedValue(currentValue);
                        else OrphanedEntries[definition] = currentValue;
                    }
                }
                finally
                {
                    _disableSaving = false;
                }
            }
        }

        /// <summary>Writes every entry (and every unclaimed line from the file) to ConfigFilePath.</summary>
        public void Save()
        {
            lock (_ioLock)
            {
                if (_disableSaving) return;

                string directoryName = Path.GetDirectoryName(ConfigFilePath);
                if (directoryName != null) Directory.CreateDirectory(directoryName);

                var sb = new StringBuilder();
                if (_ownerMetadata != null)
                {
                    sb.AppendLine($"## Settings file was created by plugin {_ownerMetadata.Name} v{_ownerMetadata.Version}");
                    sb.AppendLine($"## Plugin GUID: {_ownerMetadata.GUID}");
                    sb.AppendLine();
                }

                var all = Entries.Select(x => new { x.Key, entry = x.Value, value = x.Value.GetSerializedValue() })
                    .Concat(OrphanedEntries.Select(x => new { x.Key, entry = (ConfigEntryBase)null, value = x.Value }));

                foreach (var section in all.GroupBy(x => x.Key.Section).OrderBy(x => x.Key, StringComparer.Ordinal))
                {
                    sb.AppendLine($"[{section.Key}]");
                    foreach (var configEntry in section)
                    {
                        sb.AppendLine();
                        configEntry.entry?.WriteDescription(sb);
                        sb.AppendLine($"{configEntry.Key.Key} = {configEntry.value}");
                    }
                    sb.AppendLine();
                }

                File.WriteAllText(ConfigFilePath, sb.ToString(), new UTF8Encoding(true));
            }
        }

        /// <summary>BepInEx saves on every change (its SaveOnConfigSet is on by default).</summary>
        internal void OnSettingChanged(ConfigEntryBase changedEntryBase)
        {
            Save();
        }
    }
}
