using System;

namespace RalmeVia.Utils.Extensions
{
    public static class DateExtensions
    {
        /// <summary>
        /// Calendar quarter from 1 to 4: January to March is 1, October to December is 4.
        /// </summary>
        public static int QuarterNumber(this DateTime date)
        {
            return (date.Month - 1) / 3 + 1;
        }

        /// <summary>
        /// The quarter before the date's own, so any date in the first quarter gives 4 (the last
        /// quarter of the year before) and a date in May gives 1.
        /// </summary>
        public static int PreviousQuarter(this DateTime date)
        {
            var quarter = date.QuarterNumber();
            return quarter == 1 ? 4 : quarter - 1;
        }
    }
}
