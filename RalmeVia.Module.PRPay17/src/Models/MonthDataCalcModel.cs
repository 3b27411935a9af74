/*
 * One month of per-day calculation data. Each of the four Taxable amount arrays has a matching
 * Percent array, and TotalPercent completes the set. IRS941CalculationModel.Initialize sizes all
 * nine arrays to the month's day count and sets Number to 0, 1 or 2 for the month's place in the
 * period.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class MonthDataCalcModel
    {
        public decimal Total { get; set; }
        public string Name { get; set; }

        public decimal[] TaxableSsnWagesAmounts { get; set; }
        public decimal[] TaxableSsnWagesAmountsPercent { get; set; }

        public decimal[] TaxableSSTipsAmounts { get; set; }
        public decimal[] TaxableSSTipsAmountsPercent { get; set; }

        public decimal[] TaxableMedicareWagesTipsAmounts { get; set; }
        public decimal[] TaxableMedicareWagesTipsAmountsPercent { get; set; }

        public decimal[] TaxableAdditionalMedicareWagesTipsAmounts { get; set; }
        public decimal[] TaxableAdditionalMedicareWagesTipsAmountsPercent { get; set; }

        public decimal[] TotalPercent { get; set; }

        public int Number { get; set; }
    }
}
