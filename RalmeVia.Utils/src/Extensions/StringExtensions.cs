using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace RalmeVia.Utils.Extensions
{
    /// <summary>
    /// Text helpers for the forms and e-files. Unless a method says otherwise, a null input comes
    /// back as null, so a chained call such as ToUpper() on the result still throws for null.
    /// </summary>
    public static class StringExtensions
    {
        private static readonly Regex NonDigits = new Regex(@"\D");
        private static readonly Regex Spaces = new Regex(@"\s+");
        private static readonly Regex DigitsAndSeparators = new Regex(@"^[\d\s\-\.\(\)\+/]*$");

        /// <summary>
        /// Spanish accented letters and the eñe become their plain letters, so "Cataño" gives
        /// "Catano" and "JOSÉ" gives "JOSE". Any other character, symbols and other non-ASCII
        /// letters included, is left in place.
        /// </summary>
        public static string ReplaceSpecialCharacters(this string value)
        {
            if (value == null)
                return null;

            var builder = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                switch (c)
                {
                    case 'á': builder.Append('a'); break;
                    case 'é': builder.Append('e'); break;
                    case 'í': builder.Append('i'); break;
                    case 'ó': builder.Append('o'); break;
                    case 'ú': builder.Append('u'); break;
                    case 'ü': builder.Append('u'); break;
                    case 'ñ': builder.Append('n'); break;
                    case 'Á': builder.Append('A'); break;
                    case 'É': builder.Append('E'); break;
                    case 'Í': builder.Append('I'); break;
                    case 'Ó': builder.Append('O'); break;
                    case 'Ú': builder.Append('U'); break;
                    case 'Ü': builder.Append('U'); break;
                    case 'Ñ': builder.Append('N'); break;
                    default: builder.Append(c); break;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Keeps ASCII letters, digits and spaces and drops every other character. With
        /// isBusinessName the characters a business name or street line may carry on the IRS
        /// forms stay too: &amp; - ' ( ) /. Runs of spaces become one and the ends are trimmed, so
        /// "A &amp; B, Inc." gives "A B Inc" without the flag and "A &amp; B Inc" with it.
        /// </summary>
        public static string ReplaceSpecialSymbols(this string value, bool isBusinessName = false)
        {
            if (value == null)
                return null;

            return Keep(value, c => IsAsciiLetterOrDigit(c) || c == ' ' || (isBusinessName && "&-'()/".IndexOf(c) >= 0));
        }

        /// <summary>
        /// Fixed-width e-file text: accents are replaced, only ASCII letters, digits, hyphens and
        /// single spaces are kept, and the text is upper-cased when toUpper is set. A length above
        /// zero cuts the result to that many characters, e.g. ("Urb. Las Lomas #5", 10, true) gives
        /// "URB LAS LO".
        /// </summary>
        public static string ToEfileNoSpecialCharacterOrSymbol(this string value, int length = 0, bool toUpper = false)
        {
            if (value == null)
                return null;

            var result = Keep(value.ReplaceSpecialCharacters(), c => IsAsciiLetterOrDigit(c) || c == ' ' || c == '-');
            if (toUpper)
                result = result.ToUpperInvariant();

            return Cut(result, length);
        }

        /// <summary>
        /// IRS business name line: letters, digits, &amp; - ' ( ) and single spaces, at most 75
        /// characters.
        /// </summary>
        public static string ToEfileBusinessNameType(this string value)
        {
            if (value == null)
                return null;

            return Cut(Keep(value.ReplaceSpecialCharacters(), c => IsAsciiLetterOrDigit(c) || c == ' ' || "&-'()".IndexOf(c) >= 0), 75);
        }

        /// <summary>
        /// IRS person name: letters, hyphens and single spaces, at most 35 characters.
        /// </summary>
        public static string ToEfilePersonNameType(this string value)
        {
            if (value == null)
                return null;

            return Cut(Keep(value.ReplaceSpecialCharacters(), c => IsAsciiLetter(c) || c == ' ' || c == '-'), 35);
        }

        /// <summary>
        /// IRS person title: letters, digits, hyphens and single spaces, at most 35 characters.
        /// </summary>
        public static string ToEFileTitleType(this string value)
        {
            if (value == null)
                return null;

            return Cut(Keep(value.ReplaceSpecialCharacters(), c => IsAsciiLetterOrDigit(c) || c == ' ' || c == '-'), 35);
        }

        /// <summary>
        /// Street line: letters, digits, hyphens, slashes and single spaces, starting with a letter
        /// or digit, cut to maxLength (35 on the IRS forms). "Calle #5, Apt. 2-B" gives
        /// "Calle 5 Apt 2-B".
        /// </summary>
        public static string ToEfileStreetAddressLine(this string value, int maxLength = 35)
        {
            if (value == null)
                return null;

            var result = Keep(value.ReplaceSpecialCharacters(), c => IsAsciiLetterOrDigit(c) || c == ' ' || c == '-' || c == '/');
            result = result.TrimStart('-', '/', ' ');

            return Cut(result, maxLength);
        }

        /// <summary>
        /// IRS business name control: the first four letters, digits, hyphens or ampersands of the
        /// name in upper case, spaces skipped. A leading "The" is skipped when two or more words
        /// follow it, so "The Blue Sky Inc" gives "BLUE" and "The Hague" gives "THEH".
        /// </summary>
        public static string ToEFileNameControl(this string value)
        {
            if (value == null)
                return null;

            var words = value.ToEfileBusinessNameType().ToUpperInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 2 && words[0] == "THE")
                words = words.Skip(1).ToArray();

            var control = new string(string.Concat(words).Where(c => IsAsciiLetterOrDigit(c) || c == '-' || c == '&').ToArray());

            return control.Length > 4 ? control.Substring(0, 4) : control;
        }

        /// <summary>
        /// Digits only, e.g. "00901-1234" gives "009011234". Null gives an empty string.
        /// </summary>
        public static string FormatNumbers(this string value)
        {
            return value == null ? string.Empty : NonDigits.Replace(value, string.Empty);
        }

        /// <summary>
        /// The e-file zip rule: blank gives "00000", anything else is trimmed and left-padded with
        /// zeros to five characters, so "907" gives "00907" and "009011234" stays as it is.
        /// </summary>
        public static string FormatZip(this string value)
        {
            return string.IsNullOrWhiteSpace(value) ? string.Empty.PadLeft(5, '0') : value.Trim().PadLeft(5, '0');
        }

        /// <summary>
        /// Display form of a zip: up to five digits are left-padded to five ("907" gives "00907"),
        /// longer ones get a dash after the fifth ("009011234" gives "00901-1234"). Values with
        /// letters, more than nine digits or no digits come back unchanged.
        /// </summary>
        public static string ToZipCode(this string value)
        {
            string digits;
            if (!TryGetDigits(value, 9, out digits))
                return value;

            return digits.Length <= 5 ? digits.PadLeft(5, '0') : digits.Substring(0, 5) + "-" + digits.Substring(5);
        }

        /// <summary>
        /// EIN as 00-0000000; stored digits shorter than nine are left-padded, so "660123456" gives
        /// "66-0123456" and "12345" gives "00-0012345". Values with letters (such as a foreign
        /// id), more than nine digits or no digits come back unchanged.
        /// </summary>
        public static string ToEIN(this string value)
        {
            string digits;
            if (!TryGetDigits(value, 9, out digits))
                return value;

            digits = digits.PadLeft(9, '0');
            return digits.Substring(0, 2) + "-" + digits.Substring(2);
        }

        /// <summary>
        /// SSN as 000-00-0000, with the same padding and pass-through rules as ToEIN: "123456789"
        /// gives "123-45-6789".
        /// </summary>
        public static string ToSSN(this string value)
        {
            string digits;
            if (!TryGetDigits(value, 9, out digits))
                return value;

            digits = digits.PadLeft(9, '0');
            return digits.Substring(0, 3) + "-" + digits.Substring(3, 2) + "-" + digits.Substring(5);
        }

        /// <summary>
        /// Phones are stored as digits; ten digits print as "(787) 555-1234" (a leading 1 of an
        /// eleven-digit number is dropped) and seven as "555-1234". Anything else comes back
        /// unchanged.
        /// </summary>
        public static string PhoneFormat(this string value)
        {
            string digits;
            if (!TryGetDigits(value, 11, out digits))
                return value;

            if (digits.Length == 11 && digits[0] == '1')
                digits = digits.Substring(1);

            if (digits.Length == 10)
                return string.Format("({0}) {1}-{2}", digits.Substring(0, 3), digits.Substring(3, 3), digits.Substring(6));

            if (digits.Length == 7)
                return digits.Substring(0, 3) + "-" + digits.Substring(3);

            return value;
        }

        /// <summary>
        /// Base64 of the UTF-8 bytes; FromBase64 reverses it.
        /// </summary>
        public static string ToBase64(this string value)
        {
            if (value == null)
                return null;

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// Decodes text made by ToBase64; text that is not Base64 throws FormatException.
        /// </summary>
        public static string FromBase64(this string value)
        {
            if (value == null)
                return null;

            return Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }

        /// <summary>
        /// The number at the end of a document id, so "companies/15" gives 15; a plain number such
        /// as a year "2017" gives itself. Null, empty or text without that number gives 0.
        /// </summary>
        public static long ToNumericId(this string id)
        {
            if (string.IsNullOrWhiteSpace(id))
                return 0;

            long number;
            return long.TryParse(id.Substring(id.LastIndexOf('/') + 1).Trim(), out number) ? number : 0;
        }

        /// <summary>
        /// Pads on the right to width characters, so columns of log text line up; longer text is
        /// kept whole.
        /// </summary>
        public static string JustifyLeft(this string value, int width)
        {
            return (value ?? string.Empty).PadRight(width);
        }

        /// <summary>
        /// Pads on the left to width characters; longer text is kept whole.
        /// </summary>
        public static string JustifyRight(this string value, int width)
        {
            return (value ?? string.Empty).PadLeft(width);
        }

        private static bool IsAsciiLetter(char c)
        {
            return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
        }

        private static bool IsAsciiLetterOrDigit(char c)
        {
            return IsAsciiLetter(c) || (c >= '0' && c <= '9');
        }

        /// <summary>
        /// Keeps the characters the filter accepts (any whitespace counts as a space), then
        /// collapses runs of spaces and trims.
        /// </summary>
        private static string Keep(string value, Func<char, bool> keep)
        {
            var builder = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                var ch = char.IsWhiteSpace(c) ? ' ' : c;
                if (keep(ch))
                    builder.Append(ch);
            }

            return Spaces.Replace(builder.ToString(), " ").Trim();
        }

        private static string Cut(string value, int length)
        {
            return length > 0 && value.Length > length ? value.Substring(0, length).TrimEnd() : value;
        }

        /// <summary>
        /// True when the value holds digits and nothing but separators, and no more than
        /// maxDigits of them.
        /// </summary>
        private static bool TryGetDigits(string value, int maxDigits, out string digits)
        {
            digits = null;
            if (string.IsNullOrWhiteSpace(value) || !DigitsAndSeparators.IsMatch(value))
                return false;

            digits = NonDigits.Replace(value, string.Empty);
            return digits.Length > 0 && digits.Length <= maxDigits;
        }
    }
}
