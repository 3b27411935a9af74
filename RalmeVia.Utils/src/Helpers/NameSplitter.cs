using System;
using System.Linq;

namespace RalmeVia.Utils.Helpers
{
    /// <summary>
    /// Splits the names of the older product's single name fields into the parts the entities
    /// keep. Words are separated by blanks; a part with no word is null.
    /// </summary>
    public static class NameSplitter
    {
        /// <summary>
        /// "Juan Carlos" gives { "Juan", "Carlos" }: the first word, then the rest as middle name.
        /// </summary>
        public static string[] SplitName(string name)
        {
            return SplitFirstAndRest(name);
        }

        /// <summary>
        /// "Rivera Lopez" gives { "Rivera", "Lopez" }: the first last name, then the rest as the
        /// second last name.
        /// </summary>
        public static string[] SplitLastNames(string lastNames)
        {
            return SplitFirstAndRest(lastNames);
        }

        /// <summary>
        /// First, middle, last and second last name: "Juan Rivera" gives { "Juan", null, "Rivera", null },
        /// "Juan Rivera Lopez" gives { "Juan", null, "Rivera", "Lopez" } and "Juan Carlos Rivera Lopez"
        /// gives { "Juan", "Carlos", "Rivera", "Lopez" } (words past the fourth go to the middle name).
        /// </summary>
        public static string[] SplitCompleteName(string completeName)
        {
            var words = Words(completeName);
            var result = new string[4];
            switch (words.Length)
            {
                case 0:
                    break;
                case 1:
                    result[0] = words[0];
                    break;
                case 2:
                    result[0] = words[0];
                    result[2] = words[1];
                    break;
                case 3:
                    result[0] = words[0];
                    result[2] = words[1];
                    result[3] = words[2];
                    break;
                default:
                    result[0] = words[0];
                    result[1] = string.Join(" ", words.Skip(1).Take(words.Length - 3));
                    result[2] = words[words.Length - 2];
                    result[3] = words[words.Length - 1];
                    break;
            }

            return result;
        }

        private static string[] SplitFirstAndRest(string value)
        {
            var words = Words(value);
            return new[]
            {
                words.Length > 0 ? words[0] : null,
                words.Length > 1 ? string.Join(" ", words.Skip(1)) : null
            };
        }

        private static string[] Words(string value)
        {
            return string.IsNullOrWhiteSpace(value)
                ? new string[0]
                : value.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
