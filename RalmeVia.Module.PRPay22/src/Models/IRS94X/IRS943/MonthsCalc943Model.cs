/*
 * One month of the 943 calculation: three taxable amounts, a percent figure for each, a stored
 * Total, its quarter position Number and a per-day Amounts array. The two sum methods add the
 * three amounts or the three percents on demand; neither reads or writes Total or Amounts.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class MonthsCalc943Model
    {
        public String Name { get; set; }
        public decimal TaxableSsnWagesAmounts { get; set; }
        public decimal TaxableSsnWagesAmountsPercent { get; set; }
        public decimal TaxableMedicareWagesAmounts { get; set; }
        public decimal TaxableMedicareWagesAmountsPercent { get; set; }
        public decimal TaxableAdditionalMedicareWagesAmounts { get; set; }
        public decimal TaxableAdditionalMedicareWagesAmountsPercent { get; set; }
        public decimal Total { get; set; }

        public int Number { get; set; }
        public decimal[] Amounts { get; set; }

        /// <summary>
        /// Plain decimal addition, so 1000 + 200 + 50 gives 1250; a decimal overflow throws
        /// OverflowException rather than wrapping.
        /// </summary>
        public decimal SumAllTaxable()
        {
            return TaxableSsnWagesAmounts + TaxableMedicareWagesAmounts + TaxableAdditionalMedicareWagesAmounts;
        }

        public decimal SumAllPercents()
        {
            return TaxableSsnWagesAmountsPercent + TaxableMedicareWagesAmountsPercent + TaxableAdditionalMedicareWagesAmountsPercent;
        }

     
    }
}
