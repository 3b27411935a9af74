/*
 * Formats whole numbers as digit strings left-padded with zeros to the given width, removing any
 * minus sign and decimal points; reading returns the raw text.
 */
using System;
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Converters
{
    /// <summary>
    /// Converts integer numbers to fixed add zeroes to the left.
    /// </summary>
    public class IntegerFixedLengthConverter : ConverterBase
    {
        private readonly int _fieldLength;

        public IntegerFixedLengthConverter(int fieldLength)
        {
            _fieldLength = fieldLength;
        }

        protected override bool CustomNullHandling => true;

        public override object StringToField(string from)
        {
            return from;
        }

        public override string FieldToString(object from)
        {
            // With width 9, long 12345 gives "000012345" and -42 gives "000000042". A decimal
            // 12.50 prints "12.50" and becomes "000001250", while 12.00 loses ".00" and becomes
            // "000000012".
            return GetProperNumericString(from).Replace(".00", string.Empty)
                .Replace(".", string.Empty).Replace("-", string.Empty).PadLeft(_fieldLength, '0');
        }

        private string GetProperNumericString(object value)
        {
            if (value is int)
            {
                return ((int)value).ToString("0");
            }

            if (value is long)
            {
                return ((long)value).ToString("0");
            }

            return value.ToString();
        }
    }
}
