/*
 * Numeric values of a 943 return, one property per form line, each named either for what the line
 * holds or by its line number. It mirrors IRS943FormResultModel name for name, where the same
 * values are held as strings. The constructor creates MonthlyTaxLiability so the monthly figures
 * can be set without a null check.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class IRS943FormModel
    {
        public IRS943FormModel()
        {
            this.MonthlyTaxLiability = new MonthlyTaxLiabilityModel();
        }

        public int NumberOfEmployeesInThePaidPeriod { get; set; }
        public decimal TaxableSocialSecurityWages { get; set; }
        public decimal Line2A { get; set; }
        public decimal Line2B { get; set; }
        public decimal TaxableSocialSecurityWagesTotal { get; set; }
        public decimal Line3A { get; set; }
        public decimal Line3B { get; set; }
        public decimal TaxableMedicareWages { get; set; }
        public decimal TaxableMedicareWagesTotal { get; set; }
        public decimal TaxableAdditionalMedicareWages { get; set; }
        public decimal TaxableAdditionalMedicareWagesTotal { get; set; }
        public decimal FederalIncomeTaxWithheld { get; set; }
        public decimal TotalTaxesBeforeAdjustments { get; set; }
        public decimal CurrentYearAdjustments { get; set; }
        public decimal TotalTaxesAfterAdjustments { get; set; }
        public decimal QualifiedSmallBusinessTaxCredit { get; set; }
        public decimal Line12B { get; set; }
        public decimal Line12C { get; set; }
        public decimal Line12D { get; set; }
        public decimal Line12E { get; set; }
        /// <summary>
        /// Line12F is the only line value held as an int; every other line here is a decimal, and
        /// its result-model counterpart is a string.
        /// </summary>
        public int Line12F { get; set; }
        public decimal Line12G { get; set; }
        public decimal TotalTaxesAfterAdjustmentsAndCredits { get; set; }
        public decimal TotalDepositsForThisYear { get; set; }
        public decimal Line14B { get; set; }
        public decimal Line14C { get; set; }
        public decimal Line14D { get; set; }
        public decimal Line14E { get; set; }
        public decimal Line14F { get; set; }
        public decimal Line14G { get; set; }
        public decimal Line14H { get; set; }
        public decimal Line14I { get; set; }
        public decimal Line14J { get; set; }
        public decimal BalanceDue { get; set; }
        public decimal Overpayment { get; set; }
        public decimal Line18 { get; set; }
        public decimal Line19 { get; set; }
        public decimal Line20 { get; set; }
        public decimal Line21 { get; set; }
        public decimal Line22 { get; set; }
        public decimal Line23 { get; set; }
        public decimal Line24 { get; set; }
        public decimal Line25 { get; set; }
        public decimal Line26 { get; set; }
        public decimal Line27 { get; set; }
        public decimal Line28 { get; set; }
        public decimal Line29 { get; set; }

        /// <summary>
        /// A free string; nothing in this class limits it to a fixed set of choices.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }
        /// <summary>
        /// Created in the constructor, so it is non-null on a new instance unless a caller replaces
        /// it with null.
        /// </summary>
        public MonthlyTaxLiabilityModel MonthlyTaxLiability { get; set; }
        public bool ForceRecalc { get; set; }
    }
}
