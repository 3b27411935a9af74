using System;
using System.Globalization;

namespace RalmeVia.Utils.Helpers
{
    /// <summary>
    /// Quarter and year bounds of a tax year. A quarter runs from its first day to its last day
    /// (both dates at midnight): quarter 2 of 2022 is April 1 to June 30, 2022.
    /// </summary>
    public class DatesUtil
    {
        private readonly int _year;

        public DatesUtil(int year)
        {
            _year = year;
        }

        public int CurrentYear()
        {
            return _year;
        }

        public int PreviousYear()
        {
            return _year - 1;
        }

        public DateTime Q1Start() { return QuarterStart(1, _year); }
        public DateTime Q1End() { return QuarterEnd(1, _year); }
        public DateTime Q2Start() { return QuarterStart(2, _year); }
        public DateTime Q2End() { return QuarterEnd(2, _year); }
        public DateTime Q3Start() { return QuarterStart(3, _year); }
        public DateTime Q3End() { return QuarterEnd(3, _year); }
        public DateTime Q4Start() { return QuarterStart(4, _year); }
        public DateTime Q4End() { return QuarterEnd(4, _year); }

        /// <summary>
        /// The first and the last day of the quarter (1 to 4) of the year; any other quarter throws.
        /// </summary>
        public static DateTime[] GetQuarterStartEndDates(int quarter, string year)
        {
            var y = int.Parse(year, CultureInfo.InvariantCulture);
            return new[] { QuarterStart(quarter, y), QuarterEnd(quarter, y) };
        }

        public static DateTime[] GetQuarterStartEndDates(string quarter, string year)
        {
            return GetQuarterStartEndDates(int.Parse(quarter, CultureInfo.InvariantCulture), year);
        }

        private static DateTime QuarterStart(int quarter, int year)
        {
            if (quarter < 1 || quarter > 4)
                throw new ArgumentOutOfRangeException("quarter", quarter, "A quarter is 1 to 4.");
            return new DateTime(year, (quarter - 1) * 3 + 1, 1);
        }

        private static DateTime QuarterEnd(int quarter, int year)
        {
            return QuarterStart(quarter, year).AddMonths(3).AddDays(-1);
        }
    }
}
