using System;

namespace RalmeVia.Utils.Extensions
{
    public static class DecimalExtensions
    {
        /// <summary>
        /// Rounds half away from zero, so 10.005 gives 10.01 and -10.005 gives -10.01. The payroll
        /// calculations pass the application's NumberRoundDecimals; the default is cents.
        /// </summary>
        public static decimal RoundAway(this decimal value, int decimals = 2)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds half to even (banker's rounding), so 100.125 gives 100.12 and 100.135 gives
        /// 100.14.
        /// </summary>
        public static decimal RoundEven(this decimal value, int decimals = 2)
        {
            return Math.Round(value, decimals, MidpointRounding.ToEven);
        }

        /// <summary>
        /// The monthly difference (tax withheld less tax deposited) as the Hacienda file carries
        /// it: an amount still owed, rounded to cents; a month deposited in excess reports zero.
        /// </summary>
        public static decimal SetHaciendaDifference(this decimal difference)
        {
            return difference < decimal.Zero ? decimal.Zero : difference.RoundAway();
        }

        /// <summary>
        /// The whole part without its sign, as text: 1234.56 gives "1234".
        /// </summary>
        public static string GetIntegerPart(this decimal value)
        {
            return Math.Truncate(Math.Abs(value)).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The fraction as digits, rounded to the given places: 1234.56 with 2 gives "56", 3.5 gives "50".
        /// </summary>
        public static string GetDecimalPart(this decimal value, int decimalPlaces)
        {
            var rounded = Math.Round(Math.Abs(value), decimalPlaces, MidpointRounding.AwayFromZero);
            var fraction = (rounded - Math.Truncate(rounded)) * (decimal)Math.Pow(10, decimalPlaces);
            return Math.Truncate(fraction).ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(decimalPlaces, '0');
        }
    }
}
