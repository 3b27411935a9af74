using System.Collections.Generic;

namespace RalmeVia.Utils.Extensions
{
    public static class EnumeratorExtensions
    {
        /// <summary>
        /// Lets foreach walk an enumerator (such as a Raven stream's) from where it stands.
        /// </summary>
        public static IEnumerator<T> GetEnumerator<T>(this IEnumerator<T> enumerator)
        {
            return enumerator;
        }
    }
}
