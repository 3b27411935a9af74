/*
 * String counterpart of IRS943FormModel with the same property names, holding each line value as
 * text instead of a decimal. Its string-based MonthlyTaxLiabilityResultModel is created in the
 * constructor. Nothing here converts or formats, and an unset line is null rather than zero.
 */
namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class IRS943FormResultModel
    {
        public IRS943FormResultModel()
        {
            this.MonthlyTaxLiability = new MonthlyTaxLiabilityResultModel();
        }

        /// <summary>
        /// One of the few non-string members: the employee count stays an int, as in the numeric
        /// form model.
        /// </summary>
        public int NumberOfEmployeesInThePaidPeriod { get; set; }
        public string TaxableSocialSecurityWages { get; set; }
        public string Line2A { get; set; }
        public string Line2B { get; set; }
        public string TaxableSocialSecurityWagesTotal { get; set; }
        public string Line3A { get; set; }
        public string Line3B { get; set; }
        public string TaxableMedicareWages { get; set; }
        public string TaxableMedicareWagesTotal { get; set; }
        public string TaxableAdditionalMedicareWages { get; set; }
        public string TaxableAdditionalMedicareWagesTotal { get; set; }
        public string FederalIncomeTaxWithheld { get; set; }
        public string TotalTaxesBeforeAdjustments { get; set; }
        public string CurrentYearAdjustments { get; set; }
        public string TotalTaxesAfterAdjustments { get; set; }
        public string QualifiedSmallBusinessTaxCredit { get; set; }
        public string Line12B { get; set; }
        public string Line12C { get; set; }
        public string Line12D { get; set; }
        public string Line12E { get; set; }
        /// <summary>
        /// A string here, although the numeric form model holds Line12F as an int.
        /// </summary>
        public string Line12F { get; set; }
        public string Line12G { get; set; }
        public string TotalTaxesAfterAdjustmentsAndCredits { get; set; }
        public string TotalDepositsForThisYear { get; set; }
        public string Line14B { get; set; }
        public string Line14C { get; set; }
        public string Line14D { get; set; }
        public string Line14E { get; set; }
        public string Line14F { get; set; }
        public string Line14G { get; set; }
        public string Line14H { get; set; }
        public string Line14I { get; set; }
        public string Line14J { get; set; }
        public string BalanceDue { get; set; }
        public string Overpayment { get; set; }
        public string Line18 { get; set; }
        public string Line19 { get; set; }
        public string Line20 { get; set; }
        public string Line21 { get; set; }
        public string Line22 { get; set; }
        public string Line23 { get; set; }
        public string Line24 { get; set; }
        public string Line25 { get; set; }
        public string Line26 { get; set; }
        public string Line27 { get; set; }
        public string Line28 { get; set; }
        public string Line29 { get; set; }

        /// <summary>
        /// Already a string in the numeric model too, so it carries the same kind of value in both.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }
        public MonthlyTaxLiabilityResultModel MonthlyTaxLiability { get; set; }
        /// <summary>
        /// Kept as a bool, matching ForceRecalc in IRS943FormModel.
        /// </summary>
        public bool ForceRecalc { get; set; }
    }
}
