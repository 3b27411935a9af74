/*
 * Reads decimal text as zero when it is null, empty or unparsable. Otherwise it rounds to two
 * places with midpoints away from zero: "2.345" gives 2.35 and "-2.345" gives -2.35. With the
 * constructor flag set, -2.345 gives 2.35.
 */
using System;
using FileHelpers;

namespace RalmeVia.Module.PRPay22.Data.FileStructure.Converters
{
    public class DecimalOrZeroConverter : ConverterBase
    {
        private readonly bool _convertNegativeToPositive;

        public DecimalOrZeroConverter()
        {
        }

        public DecimalOrZeroConverter(bool convertNegativeToPositive)
        {
            _convertNegativeToPositive = convertNegativeToPositive;
        }

        protected override bool CustomNullHandling => true;

        public override object StringToField(string from)
        {
            decimal value;
            if (!Decimal.TryParse(from, out value))
            {
                return Decimal.Zero;
            }

            value = Math.Round(value, 2, MidpointRounding.AwayFromZero);

            return _convertNegativeToPositive ? Math.Abs(value) : value;
        }
    }
}
