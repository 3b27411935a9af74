using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Utils.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Cuts the list into consecutive batches of at most size items, keeping the order:
        /// 2500 items with size 1000 give batches of 1000, 1000 and 500. An empty list gives no
        /// batch.
        /// </summary>
        public static List<List<T>> Split<T>(this List<T> source, int size)
        {
            if (size <= 0)
                throw new ArgumentOutOfRangeException("size", "The batch size must be above zero.");

            var batches = new List<List<T>>();
            for (var start = 0; start < source.Count; start += size)
            {
                batches.Add(source.Skip(start).Take(size).ToList());
            }

            return batches;
        }
    }
}
