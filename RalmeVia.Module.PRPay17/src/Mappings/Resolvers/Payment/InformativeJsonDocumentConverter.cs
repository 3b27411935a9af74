/*
 * Reads an object's Informative property by reflection. When that value is valid JSON it is
 * deserialized into T; otherwise the raw property value is returned unchanged.
 */
using Newtonsoft.Json;

using RalmeVia.Utils.Extensions;
namespace RalmeVia.Module.PRPay17.Mappings.Resolvers.Payment
{
    class InformativeJsonDocumentConverter<T>
    {
        /// <summary>
        /// Static fields exist once per closed T, so calls for different view model types do not
        /// block one another.
        /// </summary>
        static readonly object Lock = new object();

        /// <summary>
        /// Throws if the object has no Informative property.
        /// </summary>
        internal static object Convert(object informative) {
            lock (Lock) {
                var data = informative.GetType().GetProperty("Informative").GetValue(informative, null);
                return data.IsValidJson() ? JsonConvert.DeserializeObject<T>(data.ToString()) : informative.GetType().GetProperty("Informative").GetValue(informative, null);    
            }
        }
    }
}
