// Stand-in for the Unity engine's JsonUtility (UnityEngine), done with Newtonsoft.Json under Unity's rules:
// public fields and [SerializeField] non-public fields (inherited too), no properties, not [NonSerialized]/static/const/readonly.
// A UnityEngine.Object field read from a JSON string becomes a blank instance named by it; ScriptableObjects nest as objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new ObjectConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        });

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            StringWriter w = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            serializer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
            serializer.Serialize(w, obj);
            return w.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            // Engine object types are created here through ObjectConverter, while Unity's FromJson
            // refuses MonoBehaviour and ScriptableObject types and needs FromJsonOverwrite for
            // them.
            return serializer.Deserialize(new JsonTextReader(new StringReader(json)), type);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            serializer.Populate(new JsonTextReader(new StringReader(json)), objectToOverwrite);
        }

        sealed class FieldResolver : DefaultContractResolver
        {
            /// <summary>
            /// Dictionary fields and fields of classes without [Serializable] still pass this
            /// filter and are written by Newtonsoft, while Unity's serializer leaves both out.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                HashSet<string> names = new HashSet<string>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                            && !typeof(Delegate).IsAssignableFrom(f.FieldType) && names.Add(f.Name))
                            members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        sealed class ObjectConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer s)
            {
                if (reader.TokenType == JsonToken.Null || objectType.IsAbstract) { if (reader.TokenType == JsonToken.StartObject) reader.Skip(); return null; }
                Object o = (Object)Activator.CreateInstance(objectType, true);
                if (reader.TokenType == JsonToken.String) o.name = (string)reader.Value;
                else if (reader.TokenType == JsonToken.StartObject) s.Populate(reader, o);
                return o;
            }

            // ScriptableObjects are written as objects, other engine objects (sprites, clips) by name.
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer s)
            {
                // Here an engine object is written by its name and a ScriptableObject as a nested
                // object, while Unity writes every engine object reference, ScriptableObjects
                // included, as an instanceID.
                if (!(value is ScriptableObject)) { writer.WriteValue(((Object)value).name); return; }
                JsonObjectContract contract = (JsonObjectContract)s.ContractResolver.ResolveContract(value.GetType());
                writer.WriteStartObject();
                foreach (JsonProperty p in contract.Properties)
                {
                    writer.WritePropertyName(p.PropertyName);
                    s.Serialize(writer, p.ValueProvider.GetValue(value));
                }
                writer.WriteEndObject();
            }
        }
    }
}
