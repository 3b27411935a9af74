/*
 * Holds one quarter's daily amounts as three MonthData entries and builds an empty set of them
 * from the quarter's first date.
 */
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class Hacienda499R1BPart3
    {
        public int Year { get; set; }
        public MonthData[] Months { get; set; }
        public bool IsLocked { get; set; }

        public decimal MonthTotal { get; set; }

        /// <summary>
        /// Creates entries numbered 0, 1 and 2 for the month of _from and the two months after it,
        /// each with one zero amount per calendar day. Example: _from of 1 January 2024 gives
        /// January with 31 slots, February with 29 and March with 31. Only the month and year of
        /// each date matter.
        /// </summary>
        public static Hacienda499R1BPart3 Initialize(DateTime _from)
        {
            DateTime m1 = _from;
            DateTime m2 = _from.AddMonths(1);
            DateTime m3 = _from.AddMonths(2);

            // Year is taken from _from, so a span starting in November gets that year even though
            // its third month falls in the next year. IsLocked, MonthTotal and each month's Total
            // start false or zero.
            var data = new Hacienda499R1BPart3
            {
                Months = new[]
                {
                    new MonthData
                    {
                        Number = 0,
                        Name = MonthName(m1.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(m1.Year, m1.Month)]
                    },
                    new MonthData
                    {
                        Number = 1,
                        Name = MonthName(m2.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(m2.Year, m2.Month)]
                    },
                    new MonthData
                    {
                        Number = 2,
                        Name = MonthName(m3.Month),
                        Amounts = new decimal[DateTime.DaysInMonth(m3.Year, m3.Month)]
                    }
                },
                Year = _from.Year
            };
            return data;
        }

        private static string MonthName(int month)
        {
            // Names are always English and do not depend on any Language setting.
            string[] names = new[]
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
            // month must be 1 to 12; DateTime.Month always falls in that range.
            return names[month - 1];
        }
    }
}
