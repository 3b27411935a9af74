/*
 * Part three lines of a 944 return and the monthly figures behind them. IRS944Part3Model stores
 * the line values as decimals. IRS944CalculationModel.Initialize builds a year of twelve
 * MonthsCalcModel entries in calendar order. Each month then carries six taxable amounts and six
 * matching percents, which its two sum methods add up.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS944
{
    public class IRS944Part3Model
    {
        /// <summary>
        /// Record of Federal Tax Liability Calculations assigned by the client and calculated.
        /// </summary>
        public decimal Line15 { get; set; }

        /// <summary>
        /// Total Taxes
        /// </summary>
        public decimal Line16 { get; set; }

        /// <summary>
        /// Total Deposits
        /// </summary>
        public decimal Line17 { get; set; }

        /// <summary>
        /// Balance Due
        /// </summary>
        public decimal Line18 { get; set; }

        /// <summary>
        /// Overpayment
        /// </summary>
        public decimal Line19 { get; set; }

        /// <summary>
        /// Monthly Summary of Federal Tax Liability calculation assigned by the client.
        /// </summary>

        public decimal Line20 { get; set; }
        public decimal Line21 { get; set; }
        public decimal Line22 { get; set; }
        public decimal Line23 { get; set; }
        public decimal Line24 { get; set; }
        public decimal Line25 { get; set; }
        public decimal Line26 { get; set; }
    }

    public class IRS944CalculationModel
    {
        public int Year { get; set; }
        /// <summary>
        /// The constructor leaves Months null; call Initialize to get a filled array of twelve.
        /// </summary>
        public MonthsCalcModel[] Months { get; set; }

        public bool IsLocked { get; set; }
        public bool Submitted { get; set; }
        /// <summary>
        /// Initialize leaves MonthTotal at 0, and nothing here sums Months into it.
        /// </summary>
        public decimal MonthTotal { get; set; }

        /// <summary>
        /// Only the year of _from is used; its month, day and time are ignored, and IsLocked and
        /// Submitted start false.
        /// </summary>
        public static IRS944CalculationModel Initialize(System.DateTime _from)
        {
            var model = new IRS944CalculationModel();

            // The array index follows the calendar, so index plus one is the month number. Number
            // restarts at 0 every three months and gives the month's place in its quarter, equal
            // to index mod 3. For example, May sits at index 4 and gets 4 mod 3 = 1, the second
            // month of the second quarter.
            model.Months = new[] {
                new MonthsCalcModel()
                {
                    Number = 0,
                    Name = "January"
                },
                new MonthsCalcModel()
                {
                    Number = 1,
                    Name = "February"
                },
                new MonthsCalcModel()
                {
                    Number = 2,
                    Name = "March"
                },
                new MonthsCalcModel()
                {
                    Number = 0,
                    Name = "April"
                },
                new MonthsCalcModel()
                {
                    Number = 1,
                    Name = "May"
                },
                new MonthsCalcModel()
                {
                    Number = 2,
                    Name = "June"
                },
                new MonthsCalcModel()
                {
                    Number = 0,
                    Name = "July"
                },
                new MonthsCalcModel()
                {
                    Number = 1,
                    Name = "August"
                },
                new MonthsCalcModel()
                {
                    Number = 2,
                    Name = "September"
                },
                new MonthsCalcModel()
                {
                    Number = 0,
                    Name = "October"
                },
                new MonthsCalcModel()
                {
                    Number = 1,
                    Name = "November"
                },
                new MonthsCalcModel()
                {
                    Number = 2,
                    Name = "December"
                }
            };
            model.Year = _from.Year;
            return model;
        }
    }

    public class MonthsCalcModel
    {
        public string Name { get; set; }

        public decimal TaxableSsnWagesAmounts { get; set; }
        public decimal TaxableSsnWagesAmountsPercent { get; set; }

        public decimal Line4AiAmount { get; set; }
        public decimal Line4AiPercent { get; set; }
        
        public decimal Line4AiiAmount { get; set; }
        public decimal Line4AiiPercent { get; set; }

        public decimal TaxableSSTipsAmounts { get; set; }
        public decimal TaxableSSTipsAmountsPercent { get; set; }

        public decimal TaxableMedicareWagesTipsAmounts { get; set; }
        public decimal TaxableMedicareWagesTipsAmountsPercent { get; set; }

        public decimal TaxableAdditionalMedicareWagesTipsAmounts { get; set; }
        public decimal TaxableAdditionalMedicareWagesTipsAmountsPercent { get; set; }

        /// <summary>
        /// Total is stored, not computed; neither sum method reads or writes it.
        /// </summary>
        public decimal Total { get; set; }

        public int Number { get; set; }
        
        /// <summary>
        /// Adds the six amount properties. For example, with wages 1000, Medicare 1000 and the rest
        /// 0, it returns 2000.
        /// </summary>
        public decimal SumAllTaxable()
        {
            return TaxableSsnWagesAmounts + Line4AiAmount + Line4AiiAmount + TaxableSSTipsAmounts + TaxableMedicareWagesTipsAmounts + TaxableAdditionalMedicareWagesTipsAmounts;
        }

        /// <summary>
        /// Adds the six percent properties the same way. It does not weight them by the amounts or
        /// check that they stay within any range.
        /// </summary>
        public decimal SumAllPercents()
        {
            return TaxableSsnWagesAmountsPercent + Line4AiPercent + Line4AiiPercent + TaxableSSTipsAmountsPercent + TaxableMedicareWagesTipsAmountsPercent + TaxableAdditionalMedicareWagesTipsAmountsPercent;
        }
    }
}
