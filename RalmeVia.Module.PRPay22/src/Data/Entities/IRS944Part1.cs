/*
 * Holds Part 1 of the annual 944 return as plain settable amounts, with no computation. Each
 * *Total sits beside its wage amount, and the subtotals, BalanceDue and Overpayment are stored
 * independently, so the filler must keep them consistent.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class IRS944Part1
    {
        public decimal WagesTipsAndOtherCompensation { get; set; }

        public decimal FederalIncomeTaxWithheldWagesTipsAndOtherCompensation { get; set; }

        /// <summary>
        /// An independent flag. Setting it does not zero or check the amounts.
        /// </summary>
        public bool NoWagesTipsOrOtherPayments { get; set; }

        public decimal TaxableSocialSecurityWages { get; set; }

        public decimal TaxableSocialSecurityWagesTotal { get; set; }

        public decimal Line4Ai { get; set; }

        public decimal Line4AiTotal { get; set; }

        public decimal Line4Aii { get; set; }

        public decimal Line4AiiTotal { get; set; }

        public decimal TaxableSocialSecurityTips { get; set; }

        public decimal TaxableSocialSecurityTipsTotal { get; set; }

        public decimal TaxableMedicareWagesTips { get; set; }

        public decimal TaxableMedicareWagesTipsTotal { get; set; }

        public decimal TaxableAdditionalMedicareWagesTips { get; set; }

        public decimal TaxableAdditionalMedicareWagesTipsTotal { get; set; }

        public decimal TotalSocialSecurityAndMedicare { get; set; }

        public decimal TotalTaxesBeforeAdjustments { get; set; }

        public decimal CurrentYearsAdjustments { get; set; }

        public decimal TotalTaxesAfterAdjustments { get; set; }

        public decimal QualifiedSmallBusinessTaxCredit { get; set; }

        public decimal Line8B { get; set; }

        public decimal Line8C { get; set; }

        public decimal Line8D { get; set; }

        public decimal Line8E { get; set; }

        /// <summary>
        /// An int among decimals, like Line12F on IRS943Form, so it holds a whole number.
        /// </summary>
        public int Line8F { get; set; }

        public decimal Line8G { get; set; }

        public decimal TotalTaxesAfterAdjustmentsAndCredits { get; set; }

        public decimal TotalDepositsForThisYear { get; set; }

        public decimal Line10B { get; set; }

        public decimal Line10C { get; set; }

        public decimal Line10D { get; set; }

        public decimal Line10E { get; set; }

        public decimal Line10F { get; set; }

        public decimal Line10G { get; set; }

        public decimal Line10H { get; set; }

        public decimal Line10I { get; set; }

        public decimal Line10J { get; set; }

        public decimal BalanceDue { get; set; }

        public decimal Overpayment { get; set; }

        /// <summary>
        /// A free string with no restricted set of values.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }

    }
}
