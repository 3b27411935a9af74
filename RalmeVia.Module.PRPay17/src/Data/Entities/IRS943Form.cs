/*
 * Holds the figures of a yearly 943 tax return as plain decimal, integer and string properties,
 * with a nested twelve-month liability breakdown; the classes only store values and compute none
 * of them.
 */
namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class IRS943Form
    {
        /// <summary>
        /// Creating the liability object up front lets callers set monthly amounts on a new form
        /// without a null check.
        /// </summary>
        public IRS943Form()
        {
            MonthlyTaxLiability = new MonthlyTaxLiability();
        }

        public int NumberOfEmployeesInThePaidPeriod { get; set; }

        public decimal TaxableSocialSecurityWages { get; set; }

        public decimal TaxableSocialSecurityWagesTotal { get; set; }

        public decimal TaxableMedicareWages { get; set; }

        public decimal TaxableMedicareWagesTotal { get; set; }

        public decimal TaxableAdditionalMedicareWages { get; set; }

        public decimal TaxableAdditionalMedicareWagesTotal { get; set; }

        public decimal FederalIncomeTaxWithheld { get; set; }

        public decimal TotalTaxesBeforeAdjustments { get; set; }

        public decimal CurrentYearAdjustments { get; set; }

        public decimal TotalTaxesAfterAdjustments { get; set; }

        public decimal QualifiedSmallBusinessTaxCredit { get; set; }

        public decimal TotalTaxesAfterAdjustmentsAndCredits { get; set; }

        public decimal TotalDepositsForThisYear { get; set; }

        public decimal BalanceDue { get; set; }

        public decimal Overpayment { get; set; }

        /// <summary>
        /// Free text; nothing here limits it to particular choices.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }

        public MonthlyTaxLiability MonthlyTaxLiability { get; set; }
    }

    public class MonthlyTaxLiability
    {
        public decimal January { get; set; }

        public decimal February { get; set; }

        public decimal March { get; set; }

        public decimal April { get; set; }
        
        public decimal May { get; set; }

        public decimal June { get; set; }

        public decimal July { get; set; }

        public decimal August { get; set; }

        public decimal September { get; set; }

        public decimal October { get; set; }

        public decimal November { get; set; }

        public decimal December { get; set; }

        /// <summary>
        /// Stored independently of the twelve monthly values; nothing in this class sums them, so
        /// callers keep it consistent.
        /// </summary>
        public decimal Total { get; set; }
    }
}
