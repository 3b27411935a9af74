/*
 * Reads an object's Informative property by reflection and, when its value holds JSON text,
 * deserializes that text into T; otherwise it returns the value unchanged.
 */
using Newtonsoft.Json;
using RalmeVia.Utils.Extensions;
using System;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment
{
    internal class InformativeJsonDocumentConverter<T>
    {
        /// <summary>
        /// This is a static field of a generic class, so each T has its own lock and only calls
        /// that use the same T wait on one another.
        /// </summary>
        private static readonly Object Lock = new Object();
        internal static object Convert(object informative)
        {
            lock (Lock)
            {
                // The source must have a public instance property named Informative; the JSON text
                // is taken from its value's ToString.
                var informationProperty = informative.GetType().GetProperty("Informative").GetValue(informative, null);
                // When the value is not JSON it is read again and returned as is, so a caller's
                // cast to T succeeds only if the value already is a T.
                return informationProperty.IsValidJson()
                    ? JsonConvert.DeserializeObject<T>(informationProperty.ToString())
                    : informative.GetType().GetProperty("Informative").GetValue(informative, null);
            }
        }
    }
}
