/*
 * Builds an empty yearly grid of daily amounts. Initialize creates twelve MonthData entries, one
 * per calendar month of the given year, each with a decimal array holding one zero slot per day,
 * and MonthName supplies the English month label. The result starts unlocked with a zero
 * YearTotal, so callers fill in the amounts and totals afterwards.
 */
namespace RalmeVia.Module.PRPay17.Data.Entities
{
    using System;

    public class IRS943AForm
    {
        /// <summary>
        /// Initialize sets this from the January 1 date it builds, so it equals the year passed in.
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// Zero-based by position: index i holds the month whose Number is i, so Months[1] is
        /// February.
        /// </summary>
        public MonthData[] Months { get; set; }

        public bool IsLocked { get; set; }

        public decimal YearTotal { get; set; }

        /// <summary>
        /// The DateTime constructor throws ArgumentOutOfRangeException when the year is outside 1
        /// to 9999, before any form is built.
        /// </summary>
        public static IRS943AForm Initialize(int _year)
        {
            var startDay = new DateTime(_year, 1, 1);

            var jan = startDay;
            // AddMonths from January 1 keeps day 1 and the same year for offsets 1 through 11, so
            // each date lands on the first of its own month.
            var feb = startDay.AddMonths(1);
            var mar = startDay.AddMonths(2);
            var apr = startDay.AddMonths(3);
            var may = startDay.AddMonths(4);
            var jun = startDay.AddMonths(5);
            var jul = startDay.AddMonths(6);
            var aug = startDay.AddMonths(7);
            var sep = startDay.AddMonths(8);
            var oct = startDay.AddMonths(9);
            var nov = startDay.AddMonths(10);
            var dec = startDay.AddMonths(11);

            // Each Amounts length comes from DateTime.DaysInMonth, so February gets 29 slots for
            // 2016 and 28 for 2017, and every slot starts at 0.
            var emptyForm = new IRS943AForm
            {
                Months = new[]
                {
                    new MonthData
                    {
                        // Number is zero-based while the Month passed to MonthName is one-based;
                        // this first entry pairs Number 0 with Month 1.
                        Number = 0, 
                        Name = MonthName(jan.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(jan.Year, jan.Month)]
                    },
                    new MonthData
                    {
                        Number = 1,
                        Name = MonthName(feb.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(feb.Year, feb.Month)]
                    },
                    new MonthData
                    {
                        Number = 2,
                        Name = MonthName(mar.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(mar.Year, mar.Month)]
                    },
                    new MonthData
                    {
                        Number = 3,
                        Name = MonthName(apr.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(apr.Year, apr.Month)]
                    },
                    new MonthData
                    {
                        Number = 4,
                        Name = MonthName(may.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(may.Year, may.Month)]
                    },
                    new MonthData
                    {
                        Number = 5,
                        Name = MonthName(jun.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(jun.Year, jun.Month)]
                    },
                    new MonthData
                    {
                        Number = 6,
                        Name = MonthName(jul.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(jul.Year, jul.Month)]
                    },
                    new MonthData
                    {
                        Number = 7,
                        Name = MonthName(aug.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(aug.Year, aug.Month)]
                    },
                    new MonthData
                    {
                        Number = 8,
                        Name = MonthName(sep.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(sep.Year, sep.Month)]
                    },
                    new MonthData
                    {
                        Number = 9,
                        Name = MonthName(oct.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(oct.Year, oct.Month)]
                    },
                    new MonthData
                    {
                        Number = 10,
                        Name = MonthName(nov.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(nov.Year, nov.Month)]
                    },
                    new MonthData
                    {
                        Number = 11,
                        Name = MonthName(dec.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(dec.Year, dec.Month)]
                    }
                },
                Year = startDay.Year
            };
            return emptyForm;
        }

        /// <summary>
        /// Maps a one-based month to its English name by indexing month - 1; a value outside 1 to
        /// 12 throws IndexOutOfRangeException, which Initialize avoids by passing only
        /// DateTime.Month values.
        /// </summary>
        private static string MonthName(int month)
        {
            // The table is rebuilt on each call; for month 3 the lookup reads index 2, March.
            var monthName = new []
            {
                "January",
                "February",
                "March",
                "April",
                "May",
                "June",
                "July",
                "August",
                "September",
                "October",
                "November",
                "December"
            };
            return monthName[month - 1];
        }
    }
}
