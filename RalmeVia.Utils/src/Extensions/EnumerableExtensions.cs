using System;
using System.Collections.Generic;

namespace RalmeVia.Utils.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on every item in order, on any sequence (dictionaries included, as
        /// key/value pairs).
        /// </summary>
        public static void Each<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
