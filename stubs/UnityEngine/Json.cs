// Stand-in for Unity's JsonUtility, handed on to Newtonsoft.Json: the fields Unity serializes
// (public ones and [SerializeField] ones), byte arrays as arrays of numbers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                // GetFields does not return private fields declared on a base class, so an
                // inherited private [SerializeField] field is left out here, unlike Unity, which
                // serializes it.
                return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
                    .Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        private class ByteArrayConverter : JsonConverter
        {
            public override bool CanConvert(Type t) { return t == typeof(byte[]); }

            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
            {
                return serializer.Deserialize<int[]>(reader).Select(i => (byte)i).ToArray();
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                serializer.Serialize(writer, ((byte[])value).Select(b => (int)b).ToArray());
            }
        }

        private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new ByteArrayConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, s_settings); }

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, s_settings); }
    }
}
