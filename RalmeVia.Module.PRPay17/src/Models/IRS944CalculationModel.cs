/*
 * Holds a year's monthly breakdown of taxable amounts and their percentage figures for the 944
 * calculation, together with lock, submitted and total fields. Initialize builds the twelve month
 * rows for the year of a given date. Each MonthsCalcModel then totals its own four amounts and its
 * four percentages on request, and the caller stores the results in Total or MonthTotal.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS944CalculationModel
    {
        public Int32 Year { get; set; }

        public MonthsCalcModel[] Months { get; set; }

        public bool IsLocked { get; set; }

        public bool Submitted { get; set; }

        public decimal MonthTotal { get; set; }

        /// <summary>
        /// Only the year of _from is used, and its month and day are ignored. All amounts,
        /// MonthTotal, IsLocked and Submitted keep their defaults. For example, a date in June 2021
        /// still yields all twelve months, January to December, with Year 2021.
        /// </summary>
        public static IRS944CalculationModel Initialize(DateTime _from)
        {
            var result = new IRS944CalculationModel();
            // Number cycles 0, 1, 2 across each run of three months, giving a month's position
            // within its calendar quarter: January, April, July and October are 0, and December is
            // 2.
            result.Months = new[] {
                new MonthsCalcModel(){Number = 0, Name = "January"} ,
                new MonthsCalcModel(){Number = 1, Name = "February"} ,
                new MonthsCalcModel(){Number = 2, Name = "March"} ,
                new MonthsCalcModel(){Number = 0, Name = "April"} ,
                new MonthsCalcModel(){Number = 1, Name = "May"} ,
                new MonthsCalcModel(){Number = 2, Name = "June"} ,
                new MonthsCalcModel(){Number = 0, Name = "July"} ,
                new MonthsCalcModel(){Number = 1, Name = "August"} ,
                new MonthsCalcModel(){Number = 2, Name = "September"} ,
                new MonthsCalcModel(){Number = 0, Name = "October"} ,
                new MonthsCalcModel(){Number = 1, Name = "November"} ,
                new MonthsCalcModel(){Number = 2, Name = "December"}
            };

            result.Year = _from.Year;

            return result;
        }
    }

    public class MonthsCalcModel
    {
        public string Name { get; set; }

        public decimal TaxableSsnWagesAmounts { get; set; }
        public decimal TaxableSsnWagesAmountsPercent { get; set; }
        public decimal TaxableSSTipsAmounts { get; set; }
        public decimal TaxableSSTipsAmountsPercent { get; set; }
        public decimal TaxableMedicareWagesTipsAmounts { get; set; }
        public decimal TaxableMedicareWagesTipsAmountsPercent { get; set; }
        public decimal TaxableAdditionalMedicareWagesTipsAmounts { get; set; }
        public decimal TaxableAdditionalMedicareWagesTipsAmountsPercent { get; set; }

        public decimal Total { get; set; }

        public int Number { get; set; }

        /// <summary>
        /// Adds only the four amount fields; Total is neither read nor set here.
        /// </summary>
        public decimal SumAllTaxable()
        {
            return TaxableSsnWagesAmounts
                   + TaxableSSTipsAmounts
                   + TaxableMedicareWagesTipsAmounts
                   + TaxableAdditionalMedicareWagesTipsAmounts;
        }

        /// <summary>
        /// Adds the four percent fields; for example, 1.2, 0.3, 0.5 and 0 give 2.0.
        /// </summary>
        public decimal SumAllPercents()
        {
            return TaxableSsnWagesAmountsPercent
                   + TaxableSSTipsAmountsPercent
                   + TaxableMedicareWagesTipsAmountsPercent
                   + TaxableAdditionalMedicareWagesTipsAmountsPercent;
        }
    }
}
