/*
 * Reads and writes dates as eight-digit yyyyMMdd text. Null, empty or "00000000" reads as null,
 * and writing a null gives "00000000". Text that is not exact yyyyMMdd falls back to
 * Convert.ToDateTime, which uses the current culture and throws on unparsable input.
 */
using System;
using System.Globalization;
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Converters
{
    public class CustomDateConverter : ConverterBase
    {
        public override object StringToField(string stringValue)
        {
            if (string.IsNullOrEmpty(stringValue) || stringValue == "00000000")
            {
                return null;
            }
            DateTime parsed;
            if (DateTime.TryParseExact(stringValue, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
            {
                return parsed;
            }
            return Convert.ToDateTime(stringValue);
        }

        public override string FieldToString(object fieldValue)
        {
            return ((DateTime?)fieldValue)?.ToString("yyyyMMdd") ?? "00000000";
        }
    }
}
