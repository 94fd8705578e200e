// Stand-in for BepInEx 5 (the plug-in loader ROUNDS mods run under): BepInEx.Configuration's
// ConfigDefinition (section + key, compared by value), ConfigDescription, ConfigEntryBase and
// ConfigEntry<T> (a typed setting; a changed Value tells its ConfigFile), and the text form values
// take in the .cfg file (BepInEx's TomlTypeConverter: invariant numbers, lower-case booleans, enum
// names, escaped strings).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BepInEx.Configuration
{
    public class ConfigDefinition : IEquatable<ConfigDefinition>
    {
        // These would break the "[Section]" / "Key = Value" lines of the file.
        private static readonly char[] _invalidConfigChars = { '=', '\n', '\t', '\\', '"', '\'', '[', ']' };

        public ConfigDefinition(string section, string key)
        {
            CheckInvalidConfigChars(section, nameof(section));
            CheckInvalidConfigChars(key, nameof(key));
            Key = key;
            Section = section;
        }

        public string Section { get; }
        public string Key { get; }

        private static void CheckInvalidConfigChars(string val, string name)
        {
            if (val == null) throw new ArgumentNullException(name);
            if (val != val.Trim())
                throw new ArgumentException("Cannot use whitespace characters at start or end of section and key names", name);
            if (val.Any(c => _invalidConfigChars.Contains(c)))
                throw new ArgumentException(@"Cannot use any of the following characters in section and key names: = \n \t \ "" ' [ ]", name);
        }

        public bool Equals(ConfigDefinition other)
        {
            if (ReferenceEquals(null, other)) return false;
            return string.Equals(Key, other.Key) && string.Equals(Section, other.Section);
        }

        public override bool Equals(object obj) => obj is ConfigDefinition other && Equals(other);

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = Key != null ? Key.GetHashCode() : 0;
                return (hashCode * 397) ^ (Section != null ? Section.GetHashCode() : 0);
            }
        }

        public static bool operator ==(ConfigDefinition left, ConfigDefinition right) => Equals(left, right);
        public static bool operator !=(ConfigDefinition left, ConfigDefinition right) => !Equals(left, right);

        public override string ToString() => Section + "." + Key;
    }

    public class ConfigDescription
    {
        public ConfigDescription(string description)
        {
            Description = description ?? throw new ArgumentNullException(nameof(description));
        }

        public string Description { get; }

        public static ConfigDescription Empty { get; } = new ConfigDescription("");
    }

    public abstract class ConfigEntryBase
    {
        protected internal ConfigEntryBase(ConfigFile configFile, ConfigDefinition definition, Type settingType,
                                           object defaultValue, ConfigDescription configDescription)
        {
            ConfigFile = configFile ?? throw new ArgumentNullException(nameof(configFile));
            Definition = definition ?? throw new ArgumentNullException(nameof(definition));
            SettingType = settingType ?? throw new ArgumentNullException(nameof(settingType));
            Description = configDescription ?? ConfigDescription.Empty;
            DefaultValue = defaultValue;
        }

        public ConfigFile ConfigFile { get; }
        public ConfigDefinition Definition { get; }
        public ConfigDescription Description { get; }
        public Type SettingType { get; }
        public object DefaultValue { get; }

        public abstract object BoxedValue { get; set; }

        public string GetSerializedValue() => TomlTypeConverter.ConvertToString(BoxedValue, SettingType);

        /// <summary>Takes a value from the file; one that does not parse is ignored with a warning.</summary>
        public void SetSerializedValue(string value)
        {
            try
            {
                BoxedValue = TomlTypeConverter.ConvertToValue(value, SettingType);
            }
            catch (Exception e)
            {
                ConfigFile.ConfigLog.LogWarning($"Config value of setting \"{Definition}\" could not be parsed and will be ignored. Reason: {e.Message}; Value: {value}");
            }
        }

        protected void OnSettingChanged(object sender) => ConfigFile.OnSettingChanged(this);

        private string _descriptionText;

        internal void WriteDescription(StringBuilder writer)
        {
            // The comment block never changes, and the whole file is written on every Bind.
            if (_descriptionText == null)
            {
                var sb = new StringBuilder();
                if (!string.IsNullOrEmpty(Description.Description))
                    sb.AppendLine($"## {Description.Description.Replace("\n", "\n## ")}");
                sb.AppendLine("# Setting type: " + SettingType.Name);
                sb.AppendLine("# Default value: " + TomlTypeConverter.ConvertToString(DefaultValue, SettingType));
                if (SettingType.IsEnum)
                    sb.AppendLine("# Acceptable values: " + string.Join(", ", Enum.GetNames(SettingType)));
                _descriptionText = sb.ToString();
            }
            writer.Append(_descriptionText);
        }
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        private T _typedValue;

        internal ConfigEntry(ConfigFile configFile, ConfigDefinition definition, T defaultValue, ConfigDescription configDescription)
            : base(configFile, definition, typeof(T), defaultValue, configDescription)
        {
            _typedValue = defaultValue;
        }

        public T Value
        {
            get => _typedValue;
            set
            {
                if (Equals(_typedValue, value)) return;
                _typedValue = value;
                OnSettingChanged(this);
            }
        }

        public override object BoxedValue
        {
            get => Value;
            set => Value = (T)value;
        }
    }

    /// <summary>The text form of a setting's value in the .cfg file.</summary>
    internal static class TomlTypeConverter
    {
        internal static readonly Type[] SupportedTypes =
        {
            typeof(string), typeof(bool), typeof(byte), typeof(sbyte), typeof(short), typeof(ushort),
            typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal)
        };

        internal static bool CanConvert(Type type) => type.IsEnum || SupportedTypes.Contains(type);

        internal static string ConvertToString(object value, Type valueType)
        {
            if (valueType == typeof(string)) return Escape((string)value);
            if (valueType == typeof(bool)) return value.ToString().ToLowerInvariant();
            if (valueType.IsEnum) return value.ToString();
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal static object ConvertToValue(string value, Type valueType)
        {
            if (valueType == typeof(string)) return Unescape(value);
            if (valueType == typeof(bool)) return bool.Parse(value);
            if (valueType.IsEnum) return Enum.Parse(valueType, value, true);
            return Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture);
        }

        private static readonly Dictionary<char, char> EscapeCodes = new Dictionary<char, char>
        {
            { '\0', '0' }, { '\a', 'a' }, { '\b', 'b' }, { '\t', 't' }, { '\n', 'n' }, { '\v', 'v' },
            { '\f', 'f' }, { '\r', 'r' }, { '\'', '\'' }, { '\\', '\\' }, { '"', '"' }
        };

        private static string Escape(string txt)
        {
            if (string.IsNullOrEmpty(txt)) return string.Empty;
            var sb = new StringBuilder(txt.Length + 2);
            foreach (char c in txt)
            {
                if (EscapeCodes.TryGetValue(c, out char code)) sb.Append('\\').Append(code);
                else sb.Append(c);
            }
            return sb.ToString();
        }

        private static readonly Dictionary<char, char> Unescapes = EscapeCodes.ToDictionary(x => x.Value, x => x.Key);

        private static string Unescape(string txt)
        {
            if (string.IsNullOrEmpty(txt)) return txt;
            var sb = new StringBuilder(txt.Length);
            for (int i = 0; i < txt.Length; i++)
            {
                char c = txt[i];
                if (c == '\\' && i + 1 < txt.Length)
                {
                    if (!Unescapes.TryGetValue(txt[i + 1], out char plain))
                        throw new FormatException(@"Unrecognized escape sequence '\" + txt[i + 1] + "'");
                    sb.Append(plain);
                    i++;
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
