/*
 * Builds an empty calculation grid for three consecutive months that start at a given date, as
 * per-day decimal arrays for each tax category. Initialize is the only way the grid gets filled in
 * here. It takes the month and year of the start date and of the two months after it, and sizes
 * every array for one month to that month's day count. MonthName turns each month number into an
 * English label. MonthTotal, IsLocked and Submitted keep their default values until a caller sets
 * them.
 */
using RalmeVia.Module.PRPay22.Models.Month;
using System;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS941
{
    public class IRS941CalculationModel
    {
        public int Year { get; set; }
        /// <summary>
        /// Initialize fills this with exactly three entries, whose Number values are 0, 1 and 2 in
        /// calendar order.
        /// </summary>
        public MonthDataCalcModel[] Months { get; set; }
        public bool IsLocked { get; set; }
        public bool Submitted { get; set; }
        public decimal MonthTotal { get; set; }

        /// <summary>
        /// Only Month and Year of each derived date are used, so the day of _from does not matter.
        /// For example, Jan 31 2022 gives second = Feb 28 2022, because AddMonths clamps the day,
        /// and third = Mar 31 2022. Nov 15 2022 gives November, December and January 2023, and
        /// January is sized from 2023.
        /// </summary>
        public static IRS941CalculationModel Initialize(DateTime _from)
        {
            DateTime first = _from;
            DateTime second = _from.AddMonths(1);
            DateTime third = _from.AddMonths(2);

            IRS941CalculationModel model = new IRS941CalculationModel();

            model.Months = new[]
            {
                new MonthDataCalcModel()
                {
                    // Each array has one slot per calendar day, so index d-1 holds day d. February
                    // 2024 gets 29 slots and February 2022 gets 28.
                    Number       = 0,
                    Name         = MonthName(first.Month),
                    TaxableSsnWagesAmounts = new decimal[DateTime.DaysInMonth(first.Year, first.Month)],
                    TaxableSsnWagesAmountsPercent      = new decimal[DateTime.DaysInMonth(first.Year, first.Month)],
                    TaxableSSTipsAmounts = new decimal[DateTime.DaysInMonth(first.Year, first.Month)],
                    TaxableSSTipsAmountsPercent      = new decimal[DateTime.DaysInMonth(first.Year, first.Month)],
                    TaxableMedicareWagesTipsAmounts = new decimal[DateTime.DaysInMonth(first.Year, first.Month)],
                    TaxableMedicareWagesTipsAmountsPercent      = new decimal[DateTime.DaysInMonth(first.Year, first.Month)],
                    TaxableAdditionalMedicareWagesTipsAmounts = new decimal[DateTime.DaysInMonth(first.Year, first.Month)],
                    TaxableAdditionalMedicareWagesTipsAmountsPercent     = new decimal[DateTime.DaysInMonth(first.Year, first.Month)],
                    TotalPercent = new decimal[DateTime.DaysInMonth(first.Year, first.Month)]
                }, 
                new MonthDataCalcModel()
                {
                    Number       = 1,
                    Name         = MonthName(second.Month),
                    TaxableSsnWagesAmounts    = new decimal[DateTime.DaysInMonth(second.Year, second.Month)],
                    TaxableSsnWagesAmountsPercent      = new decimal[DateTime.DaysInMonth(second.Year, second.Month)],
                    TaxableSSTipsAmounts = new decimal[DateTime.DaysInMonth(second.Year, second.Month)],
                    TaxableSSTipsAmountsPercent      = new decimal[DateTime.DaysInMonth(second.Year, second.Month)],
                    TaxableMedicareWagesTipsAmounts = new decimal[DateTime.DaysInMonth(second.Year, second.Month)],
                    TaxableMedicareWagesTipsAmountsPercent      = new decimal[DateTime.DaysInMonth(second.Year, second.Month)],
                    TaxableAdditionalMedicareWagesTipsAmounts = new decimal[DateTime.DaysInMonth(second.Year, second.Month)],
                    TaxableAdditionalMedicareWagesTipsAmountsPercent     = new decimal[DateTime.DaysInMonth(second.Year, second.Month)],
                    TotalPercent = new decimal[DateTime.DaysInMonth(second.Year, second.Month)]
                }, 
                new MonthDataCalcModel()
                {
                    Number       = 2,
                    Name         = MonthName(third.Month),
                    TaxableSsnWagesAmounts = new decimal[DateTime.DaysInMonth(third.Year, third.Month)],
                    TaxableSsnWagesAmountsPercent      = new decimal[DateTime.DaysInMonth(third.Year, third.Month)],
                    TaxableSSTipsAmounts = new decimal[DateTime.DaysInMonth(third.Year, third.Month)],
                    TaxableSSTipsAmountsPercent      = new decimal[DateTime.DaysInMonth(third.Year, third.Month)],
                    TaxableMedicareWagesTipsAmounts = new decimal[DateTime.DaysInMonth(third.Year, third.Month)],
                    TaxableMedicareWagesTipsAmountsPercent      = new decimal[DateTime.DaysInMonth(third.Year, third.Month)],
                    TaxableAdditionalMedicareWagesTipsAmounts = new decimal[DateTime.DaysInMonth(third.Year, third.Month)],
                    TaxableAdditionalMedicareWagesTipsAmountsPercent     = new decimal[DateTime.DaysInMonth(third.Year, third.Month)],
                    TotalPercent = new decimal[DateTime.DaysInMonth(third.Year, third.Month)]
                }
            };

            // Year comes from the start date only, so a span that runs from November into January
            // keeps the earlier year.
            model.Year = _from.Year;

            return model;
        }
        
        /// <summary>
        /// Maps 1 to 12 onto English month names, with 1 giving January. Any value outside that
        /// range throws IndexOutOfRangeException. Initialize only passes DateTime.Month, which is
        /// always 1 to 12.
        /// </summary>
        private static string MonthName(int month)
        {
            // The names are fixed English text and do not depend on the current culture.
            string[] MonthNames = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
            return MonthNames[month - 1];
        }
    }
}
