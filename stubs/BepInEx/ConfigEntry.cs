// Stand-in for BepInEx's configuration entries: a setting's name (section and key) and its typed
// value with the default and description it was bound with.
namespace BepInEx.Configuration
{
    /// <summary>Where a setting sits: its [Section] and its key within it.</summary>
    public class ConfigDefinition
    {
        internal ConfigDefinition(string section, string key)
        {
            Section = section;
            Key = key;
        }

        public string Section { get; }
        internal string Key { get; }
    }

    /// <summary>A setting seen without its type, so a plug-in can reset every entry to its default.</summary>
    public abstract class ConfigEntryBase
    {
        internal ConfigEntryBase(ConfigDefinition definition, object defaultValue, string description)
        {
            Definition = definition;
            DefaultValue = defaultValue;
            Description = description;
        }

        internal ConfigDefinition Definition { get; }
        internal string Description { get; }
        public object DefaultValue { get; }
        public abstract object BoxedValue { get; set; }
    }

    /// <summary>A setting the plug-in reads through Value.</summary>
    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        internal ConfigEntry(ConfigDefinition definition, T defaultValue, string description)
            : base(definition, defaultValue, description)
        {
            Value = defaultValue;
        }

        public T Value { get; set; }

        public override object BoxedValue
        {
            get => Value;
            set => Value = (T)value;
        }
    }
}
