/*
 * Builds an empty grid of daily amounts for the three consecutive months starting at a given date.
 * Initialize gives each month an English name and a number from 0 to 2. It sizes each amount array
 * to that month's day count, so every day starts at zero.
 */
using System;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class Hacienda499R1BPart3
    {
        public int Year { get; set; }
        public MonthData[] Months { get; set; }
        public bool IsLocked { get; set; }
        public decimal MonthTotal { get; set; }

        public static Hacienda499R1BPart3 Initialize(DateTime _from)
        {
            var date1 = _from;
            // AddMonths crosses year boundaries. Starting from 1 November 2023 gives November (30
            // days), December (31) and January 2024 (31), while Year below stays 2023.
            var date2 = _from.AddMonths(1);
            var date3 = _from.AddMonths(2);
            var p3 = new Hacienda499R1BPart3();
            p3.Months = new[]
            {
                new MonthData
                {
                    Number = 0,
                    Name = MonthName(date1.Month),
                    Amounts = new decimal[DateTime.DaysInMonth(date1.Year, date1.Month)]
                },
                new MonthData
                {
                    Number = 1,
                    Name = MonthName(date2.Month),
                    Amounts = new decimal[DateTime.DaysInMonth(date2.Year, date2.Month)]
                },
                new MonthData
                {
                    Number = 2,
                    Name = MonthName(date3.Month),
                    Amounts = new decimal[DateTime.DaysInMonth(date3.Year, date3.Month)]
                }
            };
            p3.Year = _from.Year;

            return p3;
        }
        
        private static string MonthName(int month)
        {
            var monthNames = new[]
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

            // DateTime.Month is always 1 to 12, which maps onto indexes 0 to 11.
            return monthNames[month - 1];
        }
    }
}
