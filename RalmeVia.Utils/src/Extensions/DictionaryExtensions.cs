using System.Collections.Generic;

namespace RalmeVia.Utils.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value stored under the key, or the type's default (null for classes) when the key is
        /// missing.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }
    }
}
