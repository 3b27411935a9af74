// Stand-in for Raven.Client.Document.DocumentConvention of the RavenDB 2.5 client (no registry
// serves it): collection names and document keys by type, and the JSON settings documents are
// stored with.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Raven.Imports.Newtonsoft.Json;

namespace Raven.Client.Document
{
    public class DocumentConvention
    {
        static readonly ConcurrentDictionary<string, Type> _clrTypes = new ConcurrentDictionary<string, Type>();

        /// <summary>
        /// Documents: Raven's JsonIgnore/JsonConverter honoured, enums as names, and the CLR type
        /// written for members whose value is of another type than declared (object members).
        /// </summary>
        internal static readonly Newtonsoft.Json.JsonSerializer DocumentSerializer = CreateDocumentSerializer(false);

        /// <summary>
        /// The same without type names, for RavenJObject.FromObject.
        /// </summary>
        internal static readonly Newtonsoft.Json.JsonSerializer PlainSerializer = Newtonsoft.Json.JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = RavenContractResolver.Instance,
            Converters = { new StringEnumConverter() },
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        });

        /// <summary>
        /// For turning index entries into result types: a member that does not fit is left out.
        /// </summary>
        internal static readonly Newtonsoft.Json.JsonSerializer LenientSerializer = CreateDocumentSerializer(true);

        static Newtonsoft.Json.JsonSerializer CreateDocumentSerializer(bool lenient)
        {
            var settings = new JsonSerializerSettings
            {
                ContractResolver = DocumentContractResolver.Instance,
                Converters = { new StringEnumConverter() },
                TypeNameHandling = TypeNameHandling.Auto,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                DateParseHandling = DateParseHandling.None,
                FloatParseHandling = FloatParseHandling.Decimal,
            };
            if (lenient)
            {
                settings.Error = (sender, args) => args.ErrorContext.Handled = true;
            }
            return Newtonsoft.Json.JsonSerializer.Create(settings);
        }

        /// <summary>
        /// "companies/5" for (5, typeof(Company)).
        /// </summary>
        public string DefaultFindFullDocumentKeyFromNonStringIdentifier(object id, Type type, bool allowNull = false)
        {
            return KeyPrefix(type) + "/" + Convert.ToString(id, CultureInfo.InvariantCulture);
        }

        public Raven.Imports.Newtonsoft.Json.JsonSerializer CreateSerializer()
        {
            return new Raven.Imports.Newtonsoft.Json.JsonSerializer
            {
                ContractResolver = DocumentContractResolver.Instance,
                Converters = { new StringEnumConverter() },
                TypeNameHandling = TypeNameHandling.Auto,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
            };
        }

        /// <summary>
        /// The collection (Raven-Entity-Name) of a type: its plural name, e.g. "Companies".
        /// </summary>
        internal static string TypeTagName(Type type)
        {
            return Inflector.Pluralize(type.Name);
        }

        /// <summary>
        /// The key prefix of a type: the collection name, lower-cased when it has a single
        /// capital ("companies", but "ConversionTemplates").
        /// </summary>
        internal static string KeyPrefix(Type type)
        {
            var tag = TypeTagName(type);
            return tag.Count(char.IsUpper) <= 1 ? tag.ToLowerInvariant() : tag;
        }

        internal static string ClrTypeName(Type type)
        {
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        internal static Type ResolveClrType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Type type;
            if (_clrTypes.TryGetValue(name, out type))
            {
                return type;
            }
            type = Type.GetType(name, false);
            if (type == null)
            {
                var fullName = name.Split(',')[0].Trim();
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(fullName, false))
                    .FirstOrDefault(t => t != null);
            }
            if (type != null)
            {
                _clrTypes[name] = type;
            }
            return type;
        }
    }

    /// <summary>
    /// For documents: a list member never gets a type name of its own (a LINQ iterator behind an
    /// IEnumerable member is written as a plain array), while its items do when they are of
    /// another type than declared.
    /// </summary>
    internal class DocumentContractResolver : RavenContractResolver
    {
        public static readonly new DocumentContractResolver Instance = new DocumentContractResolver();

        protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            if (property.PropertyType != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(property.PropertyType))
            {
                property.TypeNameHandling = TypeNameHandling.None;
                property.ItemTypeNameHandling = TypeNameHandling.Auto;
            }
            return property;
        }
    }

    /// <summary>
    /// English plurals of type names by the usual suffix rules.
    /// </summary>
    internal static class Inflector
    {
        static readonly string[] Uncountables = { "equipment", "information", "rice", "money", "species", "series", "fish", "sheep", "deer", "news" };

        static readonly Tuple<Regex, string>[] Rules = new[]
        {
            Rule("(p)erson$", "$1eople"),
            Rule("(c)hild$", "$1hildren"),
            Rule("(quiz)$", "$1zes"),
            Rule("^(ox)$", "$1en"),
            Rule("([ml])ouse$", "$1ice"),
            Rule("(matr|vert|ind)(?:ix|ex)$", "$1ices"),
            Rule("(x|ch|ss|sh)$", "$1es"),
            Rule("([^aeiouy]|qu)y$", "$1ies"),
            Rule("(hive)$", "$1s"),
            Rule("(?:([^f])fe|([lr])f)$", "$1$2ves"),
            Rule("sis$", "ses"),
            Rule("([ti])um$", "$1a"),
            Rule("(buffal|tomat)o$", "$1oes"),
            Rule("(bu)s$", "$1ses"),
            Rule("(alias|status)$", "$1es"),
            Rule("(octop|vir)us$", "$1i"),
            Rule("^(ax|test)is$", "$1es"),
            Rule("s$", "s"),
            Rule("$", "s"),
        };

        static Tuple<Regex, string> Rule(string pattern, string replacement)
        {
            return Tuple.Create(new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant), replacement);
        }

        public static string Pluralize(string word)
        {
            if (Uncountables.Any(u => word.EndsWith(u, StringComparison.OrdinalIgnoreCase)))
            {
                return word;
            }
            foreach (var rule in Rules)
            {
                if (rule.Item1.IsMatch(word))
                {
                    return rule.Item1.Replace(word, rule.Item2, 1);
                }
            }
            return word;
        }
    }

    /// <summary>
    /// Conversions between JSON values and CLR values for queries and results.
    /// </summary>
    internal static class JsonHelper
    {
        public static JsonTextReader Reader(string json)
        {
            return new JsonTextReader(new System.IO.StringReader(json))
            {
                DateParseHandling = DateParseHandling.None,
                FloatParseHandling = FloatParseHandling.Decimal,
            };
        }

        public static JToken Parse(string json)
        {
            using (var reader = Reader(json))
            {
                return JToken.ReadFrom(reader);
            }
        }

        public static JObject ToJObject(object value)
        {
            return JObject.FromObject(value, DocumentConvention.DocumentSerializer);
        }

        /// <summary>
        /// A value (JSON or object) as the given type, member by member where they fit.
        /// </summary>
        public static object Convert(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            var token = value as JToken ?? JToken.FromObject(value, DocumentConvention.DocumentSerializer);
            return token.ToObject(type, DocumentConvention.LenientSerializer);
        }

        /// <summary>
        /// One JSON value as the given type, or null when it is missing, null or does not fit.
        /// A list stands for its first value when the type is not a list.
        /// </summary>
        public static object ToValue(JToken token, Type type)
        {
            if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
            {
                return null;
            }
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            var isList = underlying != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(underlying);
            if (token is JArray && !isList)
            {
                return ToValue(((JArray)token).FirstOrDefault(), type);
            }
            if (isList && !(token is JArray))
            {
                token = new JArray(token);
            }

            var value = token as JValue;
            if (value != null)
            {
                if (underlying == typeof(object))
                {
                    return value.Value;
                }
                if (underlying == typeof(string))
                {
                    return Text(value);
                }
                try
                {
                    return Coerce(value.Value, underlying);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            try
            {
                return token.ToObject(underlying, DocumentConvention.LenientSerializer);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The text of a JSON value as a term: strings as they are, dates in ISO 8601, numbers in
        /// the invariant culture, booleans as "true"/"false".
        /// </summary>
        public static string Text(JValue value)
        {
            if (value == null || value.Value == null)
            {
                return null;
            }
            if (value.Value is DateTime)
            {
                return ((DateTime)value.Value).ToString("o", CultureInfo.InvariantCulture);
            }
            if (value.Value is DateTimeOffset)
            {
                return ((DateTimeOffset)value.Value).ToString("o", CultureInfo.InvariantCulture);
            }
            if (value.Value is bool)
            {
                return (bool)value.Value ? "true" : "false";
            }
            return System.Convert.ToString(value.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A scalar as the given type: enums from names or numbers, dates from ISO text,
        /// numbers between numeric types.
        /// </summary>
        public static object Coerce(object value, Type type)
        {
            if (value == null)
            {
                return null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value);
            }
            if (type == typeof(DateTime))
            {
                return value is DateTimeOffset ? ((DateTimeOffset)value).DateTime : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            if (type == typeof(DateTimeOffset))
            {
                return DateTimeOffset.Parse(value.ToString(), CultureInfo.InvariantCulture);
            }
            if (type == typeof(Guid))
            {
                return Guid.Parse(value.ToString());
            }
            if (type == typeof(TimeSpan))
            {
                return TimeSpan.Parse(value.ToString(), CultureInfo.InvariantCulture);
            }
            if (type == typeof(string))
            {
                return System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (value.GetType().IsEnum)
            {
                value = System.Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
