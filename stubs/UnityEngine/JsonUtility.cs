// Stand-in for Unity's JsonUtility (not Unity's code), handed on to Newtonsoft.Json: public and
// [SerializeField] fields are written; an engine object is written as its instance id and read
// back as that object.
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private class Fields : DefaultContractResolver
        {
            protected override System.Collections.Generic.List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(Object.IsSerialized).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        private class InstanceIds : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(((Object)value).GetInstanceID());
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return reader.Value != null && Object._byId.TryGetValue(Convert.ToInt32(reader.Value), out Object found) ? found : null;
            }
        }

        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            ContractResolver = new Fields(),
            Converters = { new InstanceIds() }
        };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, _settings); }

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, _settings); }
    }
}
