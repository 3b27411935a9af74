/*
 * Builds the twelve calendar months of one year for the 943 calculation, each with a fixed English
 * name and a zero-filled daily Amounts array sized to that month's length. Unlike the 940 grid,
 * the months always run January to December of the given year. Number gives each month's position
 * inside its calendar quarter rather than in the year. IsLocked, Submitted and YearTotal are not
 * touched by Initialize and keep their default values.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class IRS943CalculationModel
    {
        public int Year { get; set; }
        public MonthsCalc943Model[] Months { get; set; }
        public bool IsLocked { get; set; }
        public bool Submitted { get; set; }
        public Decimal YearTotal { get; set; }

        /// <summary>
        /// _year must be a valid DateTime year (1 to 9999), or the DateTime constructor throws
        /// ArgumentOutOfRangeException. Because date is 1 January, date.AddMonths(k) for k from 0
        /// to 11 is month k+1 of the same year, and each array length is DaysInMonth for that
        /// month, so February gets 29 slots in a leap year and 28 otherwise.
        /// </summary>
        public static IRS943CalculationModel Initialize(int _year)
        {
            var date = new DateTime(_year, 1, 1);
            var model = new IRS943CalculationModel();
            model.Months = new MonthsCalc943Model[]
            {
                new MonthsCalc943Model
                {
                    // Number restarts at 0 every three months: January, April, July and October
                    // are 0, the middle months are 1, and March, June, September and December are
                    // 2.
                    Number = 0,
                    Name = "January",
                    Amounts = new Decimal[DateTime.DaysInMonth(_year, date.Month)]
                },
                new MonthsCalc943Model
                {
                    Number = 1,
                    Name = "February",
                    Amounts = new Decimal[DateTime.DaysInMonth(_year, date.AddMonths(1).Month)]
                },
                new MonthsCalc943Model
                {
                    Number = 2,
                    Name = "March",
                    Amounts = new Decimal[DateTime.DaysInMonth(_year, date.AddMonths(2).Month)]
                },
                new MonthsCalc943Model
                {
                    Number = 0,
                    Name = "April",
                    Amounts = new Decimal[DateTime.DaysInMonth(_year, date.AddMonths(3).Month)]
                },
                new MonthsCalc943Model
                {
                    Number = 1,
                    Name = "May",
                    Amounts = new Decimal[DateTime.DaysInMonth(_year, date.AddMonths(4).Month)]
                },
                new MonthsCalc943Model
                {
                    Number = 2,
                    Name = "June",
                    Amounts = new Decimal[DateTime.DaysInMonth(_year, date.AddMonths(5).Month)]
                },
                new MonthsCalc943Model
                {
                    Number = 0,
                    Name = "July",
                    Amounts = new Decimal[DateTime.DaysInMonth(_year, date.AddMonths(6).Month)]
                },
                new MonthsCalc943Model
                {
                    Number = 1,
                    Name = "August",
                    Amounts = new Decimal[DateTime.DaysInMonth(_year, date.AddMonths(7).Month)]
                },
                new MonthsCalc943Model
                {
                    Number = 2,
                    Name = "September",
                    Amounts = new Decimal[DateTime.DaysInMonth(_year, date.AddMonths(8).Month)]
                },
                new MonthsCalc943Model
                {
                    Number = 0,
                    Name = "October",
                    Amounts = new Decimal[DateTime.DaysInMonth(_year, date.AddMonths(9).Month)]
                },
                new MonthsCalc943Model
                {
                    Number = 1,
                    Name = "November",
                    Amounts = new Decimal[DateTime.DaysInMonth(_year, date.AddMonths(10).Month)]
                },
                new MonthsCalc943Model
                {
                    Number = 2,
                    Name = "December",
                    Amounts = new Decimal[DateTime.DaysInMonth(_year, date.AddMonths(11).Month)]
                }
            };
            model.Year = _year;
            return model;
        }

    }
}
