/*
 * Handles optional dates as yyyyMMdd text, parsed with Config.EnglishCulture. Null writes as an
 * empty string rather than zeros. Reading returns null for any text not exactly in that format,
 * including empty or zero-filled text, so bad input gives null instead of an exception.
 */
using System;
using System.Globalization;
using FileHelpers;
using RalmeVia.Logging;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Converters
{
    public class NullableDateConverter : ConverterBase
    {
        protected override bool CustomNullHandling => true;

        public override string FieldToString(object from)
        {
            if (from == null)
            {
                return string.Empty;
            }

            return ((DateTime?)from).GetValueOrDefault().ToString("yyyyMMdd");
        }

        public override object StringToField(string from)
        {
            DateTime result;
            if (DateTime.TryParseExact(from, "yyyyMMdd", Config.EnglishCulture, DateTimeStyles.None, out result))
            {
                return result;
            }

            return null;
        }
    }
}
