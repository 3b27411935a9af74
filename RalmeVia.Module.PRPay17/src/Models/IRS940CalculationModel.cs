/*
 * Builds the empty twelve-month grid used for a year of calculations. Initialize takes a starting
 * date, steps forward one month at a time for twelve months, and gives each month a position
 * number, an English month name and three per-day decimal arrays sized to that month's day count.
 * MonthName turns a 1-based calendar month into its name. The model's Year is the starting date's
 * year, even though the months may run into the next year. Totals, Submitted and the
 * exempt-payment arrays are left for other code to fill.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Months holds the grid built by Initialize; MonthTotal and Submitted are not set there and
    /// keep their defaults of zero and false.
    /// </summary>
    public class IRS940CalculationModel
    {
        public int Year { get; set; }
        public MonthData940CalculationModel[] Months { get; set; }
        public bool Submitted { get; set; }
        public decimal MonthTotal { get; set; }
        /// <summary>
        /// Each of the twelve dates is _from plus 0 to 11 months, and each month entry is then
        /// built from that date's Year and Month alone, so the day and time of _from do not matter.
        /// </summary>
        public static IRS940CalculationModel Initialize(DateTime _from)
        {
            // Every offset is added to _from itself rather than to the previous result. AddMonths
            // clamps an overflowing day: from a start on the 31st of a 31-day month, one month
            // later lands on the shorter month's last day and two months later is back on the
            // 31st, so no day drifts.
            DateTime currentMonth = _from;
            DateTime secondMonth = _from.AddMonths(1);
            DateTime thirdMonth = _from.AddMonths(2);
            DateTime fouthMonth = _from.AddMonths(3);
            DateTime fifthMonth = _from.AddMonths(4);
            DateTime sixMonth = _from.AddMonths(5);
            DateTime sevenMonth = _from.AddMonths(6);
            DateTime eightMonth = _from.AddMonths(7);
            DateTime nineMonth = _from.AddMonths(8);
            DateTime tenMonth = _from.AddMonths(9);
            DateTime eleventMonth = _from.AddMonths(10);
            DateTime twelveMonth = _from.AddMonths(11);
            // Year comes from _from even when the run crosses a year end: starting in July of year
            // Y, Number 6 is January of Y+1 and Year is still Y.
            return new IRS940CalculationModel
            {
                Months = new []
                {
                    new MonthData940CalculationModel
                    {
                        // Number is the 0-based position in the run, not the calendar month, and
                        // equals Month minus 1 only when _from is in January. The three arrays get
                        // one slot per day from DateTime.DaysInMonth, so a February entry has 29
                        // slots in a leap year and 28 otherwise, and a 30-day month has indices 0
                        // to 29.
                        Number = 0,
                        Name = MonthName(currentMonth.Month),
                        TotalPayments = new decimal[DateTime.DaysInMonth(currentMonth.Year, currentMonth.Month)],
                        PaymentsInExcessOf7000 = new decimal[DateTime.DaysInMonth(currentMonth.Year, currentMonth.Month)],
                        TotalMonth = new decimal[DateTime.DaysInMonth(currentMonth.Year, currentMonth.Month)],
                    },
                    new MonthData940CalculationModel
                    {
                        Number = 1,
                        Name = MonthName(secondMonth.Month),
						TotalPayments = new decimal[DateTime.DaysInMonth(secondMonth.Year, secondMonth.Month)],
						PaymentsInExcessOf7000 = new decimal[DateTime.DaysInMonth(secondMonth.Year, secondMonth.Month)],
						TotalMonth = new decimal[DateTime.DaysInMonth(secondMonth.Year, secondMonth.Month)],
                    },
                    new MonthData940CalculationModel
                    {
                        Number = 2,
                        Name = MonthName(thirdMonth.Month),
						TotalPayments = new decimal[DateTime.DaysInMonth(thirdMonth.Year, thirdMonth.Month)],
						PaymentsInExcessOf7000 = new decimal[DateTime.DaysInMonth(thirdMonth.Year, thirdMonth.Month)],
						TotalMonth = new decimal[DateTime.DaysInMonth(thirdMonth.Year, thirdMonth.Month)],
                    },
                    new MonthData940CalculationModel
                    {
                        Number = 3,
                        Name = MonthName(fouthMonth.Month),
						TotalPayments = new decimal[DateTime.DaysInMonth(fouthMonth.Year, fouthMonth.Month)],
						PaymentsInExcessOf7000 = new decimal[DateTime.DaysInMonth(fouthMonth.Year, fouthMonth.Month)],
						TotalMonth = new decimal[DateTime.DaysInMonth(fouthMonth.Year, fouthMonth.Month)],
                    },
                    new MonthData940CalculationModel
                    {
                        Number = 4,
                        Name = MonthName(fifthMonth.Month),
						TotalPayments = new decimal[DateTime.DaysInMonth(fifthMonth.Year, fifthMonth.Month)],
						PaymentsInExcessOf7000 = new decimal[DateTime.DaysInMonth(fifthMonth.Year, fifthMonth.Month)],
						TotalMonth = new decimal[DateTime.DaysInMonth(fifthMonth.Year, fifthMonth.Month)],
                    },
                    new MonthData940CalculationModel
                    {
                        Number = 5,
                        Name = MonthName(sixMonth.Month),
						TotalPayments = new decimal[DateTime.DaysInMonth(sixMonth.Year, sixMonth.Month)],
						PaymentsInExcessOf7000 = new decimal[DateTime.DaysInMonth(sixMonth.Year, sixMonth.Month)],
						TotalMonth = new decimal[DateTime.DaysInMonth(sixMonth.Year, sixMonth.Month)],
                    },
                    new MonthData940CalculationModel
                    {
                        Number = 6,
                        Name = MonthName(sevenMonth.Month),
						TotalPayments = new decimal[DateTime.DaysInMonth(sevenMonth.Year, sevenMonth.Month)],
						PaymentsInExcessOf7000 = new decimal[DateTime.DaysInMonth(sevenMonth.Year, sevenMonth.Month)],
						TotalMonth = new decimal[DateTime.DaysInMonth(sevenMonth.Year, sevenMonth.Month)],
                    },
                    new MonthData940CalculationModel
                    {
                        Number = 7,
                        Name = MonthName(eightMonth.Month),
						TotalPayments = new decimal[DateTime.DaysInMonth(eightMonth.Year, eightMonth.Month)],
						PaymentsInExcessOf7000 = new decimal[DateTime.DaysInMonth(eightMonth.Year, eightMonth.Month)],
						TotalMonth = new decimal[DateTime.DaysInMonth(eightMonth.Year, eightMonth.Month)],
                    },
                    new MonthData940CalculationModel
                    {
                        Number = 8,
                        Name = MonthName(nineMonth.Month),
						TotalPayments = new decimal[DateTime.DaysInMonth(nineMonth.Year, nineMonth.Month)],
						PaymentsInExcessOf7000 = new decimal[DateTime.DaysInMonth(nineMonth.Year, nineMonth.Month)],
						TotalMonth = new decimal[DateTime.DaysInMonth(nineMonth.Year, nineMonth.Month)],
                    },
                    new MonthData940CalculationModel
                    {
                        Number = 9,
                        Name = MonthName(tenMonth.Month),
						TotalPayments = new decimal[DateTime.DaysInMonth(tenMonth.Year, tenMonth.Month)],
						PaymentsInExcessOf7000 = new decimal[DateTime.DaysInMonth(tenMonth.Year, tenMonth.Month)],
						TotalMonth = new decimal[DateTime.DaysInMonth(tenMonth.Year, tenMonth.Month)],
                    },
                    new MonthData940CalculationModel
                    {
                        Number = 10,
                        Name = MonthName(eleventMonth.Month),
						TotalPayments = new decimal[DateTime.DaysInMonth(eleventMonth.Year, eleventMonth.Month)],
						PaymentsInExcessOf7000 = new decimal[DateTime.DaysInMonth(eleventMonth.Year, eleventMonth.Month)],
						TotalMonth = new decimal[DateTime.DaysInMonth(eleventMonth.Year, eleventMonth.Month)],
                    },
                    new MonthData940CalculationModel
                    {
                        Number = 11,
                        Name = MonthName(twelveMonth.Month),
						TotalPayments = new decimal[DateTime.DaysInMonth(twelveMonth.Year, twelveMonth.Month)],
						PaymentsInExcessOf7000 = new decimal[DateTime.DaysInMonth(twelveMonth.Year, twelveMonth.Month)],
						TotalMonth = new decimal[DateTime.DaysInMonth(twelveMonth.Year, twelveMonth.Month)],
                    },
                },
                Year = _from.Year,
            };
        }

        /// <summary>
        /// Indexes a fresh twelve-name array at month minus 1, so month 3 gives index 2, March. A
        /// value outside 1 to 12 would throw IndexOutOfRangeException, but Initialize only passes
        /// DateTime.Month, which is always in range.
        /// </summary>
        private static string MonthName(int month) => new[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" }[month - 1];
    }

    /// <summary>
    /// One entry of the grid, with per-day decimal arrays and a single yearly total.
    /// </summary>
    public class MonthData940CalculationModel
    {
        /// <summary>
        /// Initialize leaves this at zero.
        /// </summary>
        public decimal TotalYear { get; set; }
        public string Name { get; set; }
        public decimal[] TotalPayments { get; set; }

        /// <summary>
        /// Initialize does not allocate this array, so it is null on a freshly built month until
        /// other code assigns one.
        /// </summary>
        public decimal[] PaymentsExemptFromFUTA { get; set; }

        public decimal[] PaymentsInExcessOf7000 { get; set; }

        public decimal[] TotalMonth { get; set; }

        public int Number { get; set; }

    }
}
