// Stand-in for Nancy 1.x (no registry serves it): JSON through Newtonsoft.Json with property names as
// written, used by AsJson, negotiated models and model binding.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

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
            return JsonConvert.DeserializeObject(json, type);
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
