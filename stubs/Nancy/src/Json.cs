// Stand-in for Nancy 1.x (no registry serves it): JSON through Newtonsoft.Json with property names as
// written, used by AsJson, negotiated models and model binding.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Nancy.Json
{
    public static class JsonSettings
    {
        static JsonSettings()
        {
            MaxJsonLength = 8388608;
        }

        /// <summary>The longest JSON text, in characters, written or read.</summary>
        public static int MaxJsonLength { get; set; }

        internal static string Serialize(object model)
        {
            var json = JsonConvert.SerializeObject(model);
            CheckLength(json);
            return json;
        }

        internal static object Deserialize(string json, Type type)
        {
            CheckLength(json);
            return JsonConvert.DeserializeObject(json, type, new JsonSerializerSettings { ContractResolver = ListsReplaced.Instance });
        }

        /// <summary>
        /// The body's lists replace those the model's constructor fills, as in Nancy; the objects it
        /// fills take the body's values.
        /// </summary>
        private class ListsReplaced : DefaultContractResolver
        {
            public static readonly ListsReplaced Instance = new ListsReplaced();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (property.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(property.PropertyType))
                {
                    property.ObjectCreationHandling = ObjectCreationHandling.Replace;
                }
                return property;
            }
        }

        private static void CheckLength(string json)
        {
            if (json.Length > MaxJsonLength)
            {
                throw new InvalidOperationException(string.Format("The JSON text is longer than JsonSettings.MaxJsonLength ({0}).", MaxJsonLength));
            }
        }
    }

    public class JavaScriptSerializer
    {
        /// <summary>Objects become dictionaries, arrays object[], values their CLR values.</summary>
        public object DeserializeObject(string input)
        {
            return ToObject(JToken.Parse(input));
        }

        private static object ToObject(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToObject(p.Value));
                case JTokenType.Array:
                    return token.Select(ToObject).ToArray();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
