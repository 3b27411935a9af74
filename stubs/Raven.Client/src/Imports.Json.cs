// Stand-in for Raven.Imports.Newtonsoft.Json, the Json.NET copy bundled with the RavenDB 2.5
// client (no registry serves it): its names map onto Newtonsoft.Json 13.0.3, and a contract
// resolver makes Newtonsoft honour the Raven copies of JsonIgnore and JsonConverter.
using System;
using System.Reflection;
using Newtonsoft.Json.Serialization;

namespace Raven.Imports.Newtonsoft.Json
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class JsonIgnoreAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Enum, AllowMultiple = false)]
    public sealed class JsonConverterAttribute : Attribute
    {
        public JsonConverterAttribute(Type converterType)
        {
            ConverterType = converterType;
        }

        public Type ConverterType { get; private set; }
    }

    /// <summary>
    /// Only these two calls exist here; the JsonConvert of the Json.NET copy bundled with the
    /// client has many more overloads.
    /// </summary>
    public static class JsonConvert
    {
        internal static readonly global::Newtonsoft.Json.JsonSerializerSettings Settings = new global::Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = RavenContractResolver.Instance,
        };

        public static string SerializeObject(object value)
        {
            return global::Newtonsoft.Json.JsonConvert.SerializeObject(value, Settings);
        }

        public static T DeserializeObject<T>(string value)
        {
            return global::Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value, Settings);
        }
    }

    /// <summary>
    /// A new instance keeps Newtonsoft's default resolver, so it ignores the Raven JsonIgnore and
    /// JsonConverter attributes, which the bundled serializer honours.
    /// </summary>
    public class JsonSerializer : global::Newtonsoft.Json.JsonSerializer
    {
    }

    /// <summary>
    /// Newtonsoft's resolver, plus the Raven copies of [JsonIgnore] and [JsonConverter] on members.
    /// </summary>
    internal class RavenContractResolver : DefaultContractResolver
    {
        public static readonly RavenContractResolver Instance = new RavenContractResolver();

        protected override JsonProperty CreateProperty(MemberInfo member, global::Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            if (member.IsDefined(typeof(JsonIgnoreAttribute), true))
            {
                property.Ignored = true;
            }

            var converter = member.GetCustomAttribute<JsonConverterAttribute>(true);
            if (converter != null)
            {
                property.Converter = (global::Newtonsoft.Json.JsonConverter)Activator.CreateInstance(converter.ConverterType);
            }
            return property;
        }
    }
}

namespace Raven.Imports.Newtonsoft.Json.Converters
{
    public class StringEnumConverter : global::Newtonsoft.Json.Converters.StringEnumConverter
    {
    }
}

namespace Raven.Imports.Newtonsoft.Json.Linq
{
    public class JObject : global::Newtonsoft.Json.Linq.JObject
    {
    }
}
