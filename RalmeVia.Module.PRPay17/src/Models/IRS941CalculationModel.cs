/*
 * Builds zero-filled, per-day working arrays for a three-month period that starts at a given date.
 * Initialize creates one MonthDataCalcModel for the start month and one for each of the next two
 * months, numbered 0 to 2. It gives each an English month name and sizes every one of its nine
 * arrays to that month's day count. Year is taken from the start date, while IsLocked, Submitted,
 * MonthTotal and each month's Total keep their default values.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS941CalculationModel
    {
        public int Year { get; set; }
        /// <summary>
        /// When Initialize builds this array, it always has three entries, and each entry's Number
        /// equals its index.
        /// </summary>
        public MonthDataCalcModel[] Months { get; set; }
        public bool IsLocked { get; set; }
        public bool Submitted { get; set; }
        public decimal MonthTotal { get; set; }

        /// <summary>
        /// Only the month and year of _from decide the result. A start on the 31st still works,
        /// because AddMonths clamps the day to the end of a shorter month, so m1 and m2 are always
        /// the next two calendar months.
        /// </summary>
        public static IRS941CalculationModel Initialize(DateTime _from)
        {
            var m0 = _from;
            var m1 = _from.AddMonths(1);
            var m2 = _from.AddMonths(2);

            var model = new IRS941CalculationModel();

            // Each month uses its own Year in DaysInMonth. For example, a December start gives
            // December with 31 days, then January and February of the following year, with
            // February getting 29 or 28 days depending on that later year.
            model.Months = new[]
            {
                new MonthDataCalcModel
                {
                    Number = 0,
                    Name = MonthName(m0.Month),
                    TaxableSsnWagesAmounts = new decimal[DateTime.DaysInMonth(m0.Year, m0.Month)],
                    TaxableSsnWagesAmountsPercent = new decimal[DateTime.DaysInMonth(m0.Year, m0.Month)],
                    TaxableSSTipsAmounts = new decimal[DateTime.DaysInMonth(m0.Year, m0.Month)],
                    TaxableSSTipsAmountsPercent = new decimal[DateTime.DaysInMonth(m0.Year, m0.Month)],
                    TaxableMedicareWagesTipsAmounts = new decimal[DateTime.DaysInMonth(m0.Year, m0.Month)],
                    TaxableMedicareWagesTipsAmountsPercent = new decimal[DateTime.DaysInMonth(m0.Year, m0.Month)],
                    TaxableAdditionalMedicareWagesTipsAmounts = new decimal[DateTime.DaysInMonth(m0.Year, m0.Month)],
                    TaxableAdditionalMedicareWagesTipsAmountsPercent = new decimal[DateTime.DaysInMonth(m0.Year, m0.Month)],
                    TotalPercent = new decimal[DateTime.DaysInMonth(m0.Year, m0.Month)]
                },
                new MonthDataCalcModel
                {
                    Number = 1,
                    Name = MonthName(m1.Month),
                    TaxableSsnWagesAmounts = new decimal[DateTime.DaysInMonth(m1.Year, m1.Month)],
                    TaxableSsnWagesAmountsPercent = new decimal[DateTime.DaysInMonth(m1.Year, m1.Month)],
                    TaxableSSTipsAmounts = new decimal[DateTime.DaysInMonth(m1.Year, m1.Month)],
                    TaxableSSTipsAmountsPercent = new decimal[DateTime.DaysInMonth(m1.Year, m1.Month)],
                    TaxableMedicareWagesTipsAmounts = new decimal[DateTime.DaysInMonth(m1.Year, m1.Month)],
                    TaxableMedicareWagesTipsAmountsPercent = new decimal[DateTime.DaysInMonth(m1.Year, m1.Month)],
                    TaxableAdditionalMedicareWagesTipsAmounts = new decimal[DateTime.DaysInMonth(m1.Year, m1.Month)],
                    TaxableAdditionalMedicareWagesTipsAmountsPercent = new decimal[DateTime.DaysInMonth(m1.Year, m1.Month)],
                    TotalPercent = new decimal[DateTime.DaysInMonth(m1.Year, m1.Month)]
                },
                new MonthDataCalcModel
                {
                    Number = 2,
                    Name = MonthName(m2.Month),
                    TaxableSsnWagesAmounts = new decimal[DateTime.DaysInMonth(m2.Year, m2.Month)],
                    TaxableSsnWagesAmountsPercent = new decimal[DateTime.DaysInMonth(m2.Year, m2.Month)],
                    TaxableSSTipsAmounts = new decimal[DateTime.DaysInMonth(m2.Year, m2.Month)],
                    TaxableSSTipsAmountsPercent = new decimal[DateTime.DaysInMonth(m2.Year, m2.Month)],
                    TaxableMedicareWagesTipsAmounts = new decimal[DateTime.DaysInMonth(m2.Year, m2.Month)],
                    TaxableMedicareWagesTipsAmountsPercent = new decimal[DateTime.DaysInMonth(m2.Year, m2.Month)],
                    TaxableAdditionalMedicareWagesTipsAmounts = new decimal[DateTime.DaysInMonth(m2.Year, m2.Month)],
                    TaxableAdditionalMedicareWagesTipsAmountsPercent = new decimal[DateTime.DaysInMonth(m2.Year, m2.Month)],
                    TotalPercent = new decimal[DateTime.DaysInMonth(m2.Year, m2.Month)]
                }
            };

            // Year is always the start year, even when later months cross into the next year. A
            // November start keeps November's year for the January entry as well.
            model.Year = _from.Year;
            
            return model;
        }

        /// <summary>
        /// The names are fixed English strings and ignore the current culture.
        /// </summary>
        private static string MonthName(int month)
        {
            string[] monthNames = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };

            // DateTime.Month is always 1 to 12, so month - 1 is a valid index. Any other argument
            // would throw IndexOutOfRangeException.
            return monthNames[month - 1];
        }
    }
}
