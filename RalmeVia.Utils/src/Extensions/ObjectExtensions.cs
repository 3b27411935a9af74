using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalmeVia.Utils.Extensions
{
    public static class ObjectExtensions
    {
        private static readonly JsonSerializerSettings CopySettings = new JsonSerializerSettings
        {
            // Lists a constructor creates are replaced, not appended to, and text that looks like
            // a date stays text.
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None
        };

        /// <summary>
        /// A deep copy made through JSON, so changing the copy or its lists never touches the
        /// original. Only what JSON carries is copied: public read/write members; a lazy sequence
        /// comes back as a list.
        /// </summary>
        public static T Copy<T>(this T source)
        {
            if (source == null)
                return default(T);

            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, CopySettings), CopySettings);
        }

        /// <summary>
        /// True when the value's text (ToString) is a JSON object or array, as a stored document
        /// is; null, plain text and objects whose ToString is not JSON give false.
        /// </summary>
        public static bool IsValidJson(this object value)
        {
            var text = value == null ? null : value.ToString();
            if (string.IsNullOrWhiteSpace(text))
                return false;

            text = text.Trim();
            if (!(text.StartsWith("{") && text.EndsWith("}")) && !(text.StartsWith("[") && text.EndsWith("]")))
                return false;

            try
            {
                JToken.Parse(text);
                return true;
            }
            catch (JsonReaderException)
            {
                return false;
            }
        }
    }
}
