/*
 * Builds an empty monthly grid for a given year: one MonthData per month, each with a decimal slot
 * for every day of that month. Initialize is the only way the shown code fills Months. It derives
 * each month's length from the calendar, so February gets 29 slots in leap years and 28 otherwise.
 * YearTotal and IsLocked are left at their defaults (0 and false) for later code to set.
 */
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class IRS943AForm
    {
        public int Year { get; set; }

        public MonthData[] Months { get; set; }

        public bool IsLocked { get; set; }

        public decimal YearTotal { get; set; }

        #region Methods
        /// <summary>
        /// A _year outside 1 to 9999 makes the DateTime constructor throw
        /// ArgumentOutOfRangeException before anything is built. For 2024 the result is twelve
        /// months whose Amounts have lengths 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31, all
        /// zero.
        /// </summary>
        public static IRS943AForm Initialize(int _year)
        {
            DateTime year = new DateTime(_year, 1, 1);

            DateTime january = year,
                february = year.AddMonths(1),
                march = year.AddMonths(2),
                april = year.AddMonths(3),
                may = year.AddMonths(4),
                june = year.AddMonths(5),
                july = year.AddMonths(6),
                august = year.AddMonths(7),
                september = year.AddMonths(8),
                october = year.AddMonths(9),
                november = year.AddMonths(10),
                december = year.AddMonths(11);

            var form = new IRS943AForm();

            // Number runs from 0 to 11 while DateTime.Month runs from 1 to 12, so Months[i].Number
            // always equals i. Each array length comes from DateTime.DaysInMonth for that month.
            form.Months = new[]
                {
                    new MonthData {Number = 0, Name = MonthName(january.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(january.Year, january.Month)]},

                    new MonthData {Number = 1, Name = MonthName(february.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(february.Year, february.Month)]},

                    new MonthData {Number = 2, Name = MonthName(march.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(march.Year, march.Month)]},

                    new MonthData {Number = 3, Name = MonthName(april.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(april.Year, april.Month)]},

                    new MonthData {Number = 4, Name = MonthName(may.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(may.Year, may.Month)]},

                    new MonthData {Number = 5, Name = MonthName(june.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(june.Year, june.Month)]},

                    new MonthData {Number = 6, Name = MonthName(july.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(july.Year, july.Month)]},

                    new MonthData {Number = 7, Name = MonthName(august.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(august.Year, august.Month)]},

                    new MonthData {Number = 8, Name = MonthName(september.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(september.Year, september.Month)]},

                    new MonthData {Number = 9, Name = MonthName(october.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(october.Year, october.Month)]},

                    new MonthData {Number = 10, Name = MonthName(november.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(november.Year, november.Month)]},

                    new MonthData {Number = 11, Name = MonthName(december.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(december.Year, december.Month)]}
                    };

            // Equal to _year, since the date was built on January 1 of that year.
            form.Year = year.Year;

            return form;
        }

        /// <summary>
        /// Maps 1 to January through 12 to December by indexing with month - 1. It is only called
        /// with DateTime.Month values, so the index stays within the twelve names.
        /// </summary>
        private static string MonthName(int month)
        {
            string[] names = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
            return names[month - 1];

        }
        #endregion
    }




}
