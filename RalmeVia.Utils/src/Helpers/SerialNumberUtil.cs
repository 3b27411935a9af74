using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Utils.Helpers
{
    /// <summary>
    /// Control-number ranges of the forms: which numbers of a range are still free.
    /// </summary>
    public static class SerialNumberUtil
    {
        /// <summary>
        /// The numbers from start to end (both included) that are not among the numbers in use, in
        /// ascending order, and how many numbers the range holds. An end below the start is an empty
        /// range.
        /// </summary>
        public static AvailableNumbersResult GetAvailableNumbersForRange(long start, long end, IEnumerable<long> usedNumbers)
        {
            var used = new HashSet<long>(usedNumbers ?? Enumerable.Empty<long>());
            var result = new AvailableNumbersResult { AvailableNumbers = new List<long>() };
            for (var number = start; number <= end; number++)
            {
                result.TotalNumberCount++;
                if (!used.Contains(number))
                    result.AvailableNumbers.Add(number);
            }
            return result;
        }

        public class AvailableNumbersResult
        {
            public List<long> AvailableNumbers { get; set; }
            public long TotalNumberCount { get; set; }
        }
    }
}
