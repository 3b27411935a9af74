/*
 * Builds an empty twelve-month working grid for the 940 calculation, starting at whatever month
 * the given date falls in. Initialize derives twelve consecutive month dates. For each one it
 * creates a MonthData940CalculationModel whose per-day decimal arrays are sized to that month's
 * day count in that month's own year, names it with the private MonthName lookup, and numbers it
 * by its offset from the start. The returned model carries the start date's year, while Submitted
 * and MonthTotal keep their defaults for callers to fill.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS940
{
    public class IRS940CalculationModel
    {
        /// <summary>
        /// Year of the date passed to Initialize; when the start month is not January, some months
        /// in Months belong to the following year.
        /// </summary>
        public int Year { get; set; }
        /// <summary>
        /// Twelve entries in start-date order after Initialize; array index and Number agree,
        /// running 0 to 11.
        /// </summary>
        public MonthData940CalculationModel[] Months { get; set; }
        public bool Submitted { get; set; }
        public Decimal MonthTotal { get; set; }

        /// <summary>
        /// Only the year and month of _from are read below, never the day. AddMonths clamps a day
        /// that does not exist in the target month (a start on the 31st plus one month lands on
        /// February's last day) without changing which month is reached, so any day of the start
        /// month gives the same grid.
        /// </summary>
        public static IRS940CalculationModel Initialize(DateTime _from)
        {
            var date = _from;
            // Each offset is taken from _from rather than chained from the previous date, and
            // AddMonths rolls the year over, so a November start gives November and December
            // followed by January through October of the next year.
            var date2 = _from.AddMonths(1);
            var date3 = _from.AddMonths(2);
            var date4 = _from.AddMonths(3);
            var date5 = _from.AddMonths(4);
            var date6 = _from.AddMonths(5);
            var date7 = _from.AddMonths(6);
            var date8 = _from.AddMonths(7);
            var date9 = _from.AddMonths(8);
            var date10 = _from.AddMonths(9);
            var date11 = _from.AddMonths(10);
            var date12 = _from.AddMonths(11);
            var model = new IRS940CalculationModel();
            // The runtime zero-fills every array, and its length equals DateTime.DaysInMonth for
            // that month's own year, so a February in a leap year gets 29 slots and otherwise 28;
            // day-based indexing must stay below that length.
            model.Months = new MonthData940CalculationModel[]
            {
                new MonthData940CalculationModel
                {
                    // Number is the position relative to the start month, not the calendar month:
                    // with a July start, July is 0 and the following June is 11.
                    Number = 0,
                    Name = MonthName(date.Month),
                    TotalPayments = new Decimal[DateTime.DaysInMonth(date.Year, date.Month)],
                    PaymentsInExcessOf7000 = new Decimal[DateTime.DaysInMonth(date.Year, date.Month)],
                    TotalMonth = new Decimal[DateTime.DaysInMonth(date.Year, date.Month)]
                },
                new MonthData940CalculationModel
                {
                    Number = 1,
                    Name = MonthName(date2.Month),
                    TotalPayments = new Decimal[DateTime.DaysInMonth(date2.Year, date2.Month)],
                    PaymentsInExcessOf7000 = new Decimal[DateTime.DaysInMonth(date2.Year, date2.Month)],
                    TotalMonth = new Decimal[DateTime.DaysInMonth(date2.Year, date2.Month)]
                },
                new MonthData940CalculationModel
                {
                    Number = 2,
                    Name = MonthName(date3.Month),
                    TotalPayments = new Decimal[DateTime.DaysInMonth(date3.Year, date3.Month)],
                    PaymentsInExcessOf7000 = new Decimal[DateTime.DaysInMonth(date3.Year, date3.Month)],
                    TotalMonth = new Decimal[DateTime.DaysInMonth(date3.Year, date3.Month)]
                },
                new MonthData940CalculationModel
                {
                    Number = 3,
                    Name = MonthName(date4.Month),
                    TotalPayments = new Decimal[DateTime.DaysInMonth(date4.Year, date4.Month)],
                    PaymentsInExcessOf7000 = new Decimal[DateTime.DaysInMonth(date4.Year, date4.Month)],
                    TotalMonth = new Decimal[DateTime.DaysInMonth(date4.Year, date4.Month)]
                },
                new MonthData940CalculationModel
                {
                    Number = 4,
                    Name = MonthName(date5.Month),
                    TotalPayments = new Decimal[DateTime.DaysInMonth(date5.Year, date5.Month)],
                    PaymentsInExcessOf7000 = new Decimal[DateTime.DaysInMonth(date5.Year, date5.Month)],
                    TotalMonth = new Decimal[DateTime.DaysInMonth(date5.Year, date5.Month)]
                },
                new MonthData940CalculationModel
                {
                    Number = 5,
                    Name = MonthName(date6.Month),
                    TotalPayments = new Decimal[DateTime.DaysInMonth(date6.Year, date6.Month)],
                    PaymentsInExcessOf7000 = new Decimal[DateTime.DaysInMonth(date6.Year, date6.Month)],
                    TotalMonth = new Decimal[DateTime.DaysInMonth(date6.Year, date6.Month)]
                },
                new MonthData940CalculationModel
                {
                    Number = 6,
                    Name = MonthName(date7.Month),
                    TotalPayments = new Decimal[DateTime.DaysInMonth(date7.Year, date7.Month)],
                    PaymentsInExcessOf7000 = new Decimal[DateTime.DaysInMonth(date7.Year, date7.Month)],
                    TotalMonth = new Decimal[DateTime.DaysInMonth(date7.Year, date7.Month)]
                },
                new MonthData940CalculationModel
                {
                    Number = 7,
                    Name = MonthName(date8.Month),
                    TotalPayments = new Decimal[DateTime.DaysInMonth(date8.Year, date8.Month)],
                    PaymentsInExcessOf7000 = new Decimal[DateTime.DaysInMonth(date8.Year, date8.Month)],
                    TotalMonth = new Decimal[DateTime.DaysInMonth(date8.Year, date8.Month)]
                },
                new MonthData940CalculationModel
                {
                    Number = 8,
                    Name = MonthName(date9.Month),
                    TotalPayments = new Decimal[DateTime.DaysInMonth(date9.Year, date9.Month)],
                    PaymentsInExcessOf7000 = new Decimal[DateTime.DaysInMonth(date9.Year, date9.Month)],
                    TotalMonth = new Decimal[DateTime.DaysInMonth(date9.Year, date9.Month)]
                },
                new MonthData940CalculationModel
                {
                    Number = 9,
                    Name = MonthName(date10.Month),
                    TotalPayments = new Decimal[DateTime.DaysInMonth(date10.Year, date10.Month)],
                    PaymentsInExcessOf7000 = new Decimal[DateTime.DaysInMonth(date10.Year, date10.Month)],
                    TotalMonth = new Decimal[DateTime.DaysInMonth(date10.Year, date10.Month)]
                },
                new MonthData940CalculationModel
                {
                    Number = 10,
                    Name = MonthName(date11.Month),
                    TotalPayments = new Decimal[DateTime.DaysInMonth(date11.Year, date11.Month)],
                    PaymentsInExcessOf7000 = new Decimal[DateTime.DaysInMonth(date11.Year, date11.Month)],
                    TotalMonth = new Decimal[DateTime.DaysInMonth(date11.Year, date11.Month)]
                },
                new MonthData940CalculationModel
                {
                    Number = 11,
                    Name = MonthName(date12.Month),
                    TotalPayments = new Decimal[DateTime.DaysInMonth(date12.Year, date12.Month)],
                    PaymentsInExcessOf7000 = new Decimal[DateTime.DaysInMonth(date12.Year, date12.Month)],
                    TotalMonth = new Decimal[DateTime.DaysInMonth(date12.Year, date12.Month)]
                }
            };
            // Set from _from after the grid is built, so a November start records the start year
            // even though ten of its months fall in the next year.
            model.Year = _from.Year;
            return model;
        }


        /// <summary>
        /// Maps a 1-based month number to its English name from a fixed list, whatever the current
        /// culture.
        /// </summary>
        static string MonthName(int month)
        {
            var months = new[]
            {
                "January", "February", "March", "April", "May", "June", "July",
                "August", "September", "October", "November", "December"
            };
            // DateTime.Month is always 1 to 12, so month-1 stays within 0 to 11 for every call
            // above; an out-of-range value from another caller would throw
            // IndexOutOfRangeException.
            return months[month-1];
        }
    }
}
