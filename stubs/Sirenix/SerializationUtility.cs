// Stand-in for Sirenix.Serialization (Odin Serializer, as MapsExtended uses it): SerializationUtility's
// SerializeValue / DeserializeValue in the JSON data format. The work is handed to Newtonsoft.Json, with
// Odin's field-based rules: every instance field is written (none of the properties), objects are made
// without running a constructor when they have no parameterless one, and a value held by a field or list
// of a base type (MapObjectData, ILinearProperty) keeps its type name so it reads back as the same type.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Sirenix.Serialization
{
    public enum DataFormat
    {
        JSON = 1,
    }

    public static class SerializationUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new FieldResolver(),
            Formatting = Formatting.Indented,
        };

        public static byte[] SerializeValue<T>(T value, DataFormat format)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, typeof(T), Settings));
        }

        public static T DeserializeValue<T>(byte[] bytes, DataFormat format)
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes), Settings);
        }

        /// <summary>Odin reads and writes fields, private and read-only ones included.</summary>
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false)) fields.Add(f);
                    }
                }
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                // Set through reflection, which also writes read-only (get-only property) fields.
                property.ValueProvider = new ReflectionValueProvider(member);
                property.Readable = true;
                property.Writable = true;
                // An auto-property's field is written under the property's name.
                if (member.Name.StartsWith("<") && member.Name.EndsWith(">k__BackingField"))
                {
                    property.PropertyName = member.Name.Substring(1, member.Name.IndexOf('>') - 1);
                }
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }
        }
    }
}
