using System;
using System.Globalization;

namespace RalmeVia.Utils.Dbase
{
    public static class DbfDataExtensions
    {
        /// <summary>
        /// Dates are parsed as en-US, so "03/04/2020" reads as March 4 whatever the server culture
        /// is.
        /// </summary>
        private static readonly CultureInfo _englishCulture = new CultureInfo("en-US");

        /// <summary>
        /// Returns null both for a missing or empty field and for text that does not parse as a
        /// date.
        /// </summary>
        public static DateTime? GetNullableDateTimeValue(this DbfData data, string key)
        {
            var stringValue = GetValue(data, key);

            if (string.IsNullOrEmpty(stringValue))
                return null;

            DateTime temp;
            if (!DateTime.TryParse(stringValue, _englishCulture, DateTimeStyles.None, out temp))
                return null;
            return temp;
        }

        /// <summary>
        /// A missing, empty or unparsable value all come back as 0, so a zero can't be told apart
        /// from bad input.
        /// </summary>
        public static decimal GetDecimalValue(this DbfData data, string key)
        {
            var stringValue = GetValue(data, key);

            if (string.IsNullOrEmpty(stringValue))
                return 0;

            decimal temp;
            // Parsing uses the current culture here, unlike the dates, so a decimal separator
            // other than "." may fail and give 0.
            decimal.TryParse(stringValue, out temp);

            return temp;
        }

        /// <summary>
        /// Like GetDecimalValue, a missing, empty or unparsable value all come back as 0.
        /// </summary>
        public static int GetIntegerValue(this DbfData data, string key)
        {
            var stringValue = GetValue(data, key);

            if (string.IsNullOrEmpty(stringValue))
                return 0;

            int temp;
            int.TryParse(stringValue, out temp);

            return temp;
        }

        public static int? GetNullableIntegerValue(this DbfData data, string key)
        {
            var stringValue = GetValue(data, key);

            if (string.IsNullOrEmpty(stringValue))
                return null;

            int temp;
            if (!int.TryParse(stringValue, out temp))
                return null;

            return temp;
        }

        /// <summary>
        /// An empty value gives DateTime.MinValue, and a value that fails to parse also leaves
        /// MinValue.
        /// </summary>
        public static DateTime GetDateTimeValue(this DbfData data, string key)
        {
            var stringValue = GetValue(data, key);

            if (string.IsNullOrEmpty(stringValue))
                return DateTime.MinValue;

            DateTime temp;
            DateTime.TryParse(stringValue, _englishCulture, DateTimeStyles.None, out temp);

            return temp;
        }

        /// <summary>
        /// Any non-empty text other than exactly "False" counts as true; the reader stores logicals
        /// as bools, which become "True" or "False".
        /// </summary>
        public static bool GetBooleanValue(this DbfData data, string key)
        {
            var stringValue = GetValue(data, key);

            return !string.IsNullOrEmpty(stringValue) && stringValue != "False";
        }

        /// <summary>
        /// Never returns null: a missing key or a null field both give an empty string.
        /// </summary>
        public static string GetValue(this DbfData data, string key)
        {
            if (!data.Fields.ContainsKey(key))
                return string.Empty;

            if (data.Fields[key] == null)
                return string.Empty;

            return data.Fields[key].ToString();
        }
    }
}
