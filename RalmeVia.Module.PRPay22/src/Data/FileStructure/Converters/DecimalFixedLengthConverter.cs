/*
 * Formats decimals and doubles by printing two decimals, removing the point and left-padding with
 * zeros; reading returns the raw text. The second constructor chooses whether negatives keep a
 * minus sign inside the width.
 */
using System;
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Converters
{
    /// <summary>
    /// Converts decimal numbers to fixed add zeroes to the left.
    /// </summary>
    public class DecimalFixedLengthConverter : ConverterBase
    {
        private readonly int _fieldLength;
        private readonly bool _showNegativeSymbol;

        public DecimalFixedLengthConverter(int fieldLength)
        {
            _fieldLength = fieldLength;
        }

        public DecimalFixedLengthConverter(int fieldLength, bool showNegativeSymbol) : this(fieldLength)
        {
            _showNegativeSymbol = showNegativeSymbol;
        }

        protected override bool CustomNullHandling => true;

        public override object StringToField(string from)
        {
            return from;
        }

        public override string FieldToString(object from)
        {
            // For 123.4m and width 12, "123.40" becomes "12340" and then "000000012340", so for
            // decimal or double input the last two digits are cents.
            string output = GetProperNumericString(from).Replace(".", string.Empty);
            string symbol = string.Empty;
            int fieldLength = _fieldLength;

            if (!output.Contains("-"))
            {
                return symbol + output.Replace("-", string.Empty).PadLeft(fieldLength, '0');
            }

            // For -5.5m and width 12, "-550" becomes "-" plus "00000000550" when the symbol is
            // shown, or "000000000550" without the flag, which drops the sign.
            symbol = _showNegativeSymbol ? "-" : string.Empty;
            fieldLength = _showNegativeSymbol ? _fieldLength - 1 : _fieldLength;

            return symbol + output.Replace("-", string.Empty).PadLeft(fieldLength, '0');
        }

        private string GetProperNumericString(object value)
        {
            if (value is decimal)
            {
                return ((decimal)value).ToString("0.00");
            }

            if (value is double)
            {
                return ((double)value).ToString("0.00");
            }

            // Other types print as ToString gives them, so int 7 becomes "000000000007", while
            // decimal 7 gives "000000000700".
            return value.ToString();
        }
    }
}
