/*
 * Part 1 figures of a 944 return as decimals: wages and withholding, each taxable base with a
 * matching Total field, the totals before and after adjustments and credits, deposits, and the
 * balance due or overpayment. No field is derived here; every total is whatever the caller stores.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS944Part1Model
    {
        public decimal WagesTipsAndOtherCompensation { get; set; }
        public decimal FederalIncomeTaxWithheldWagesTipsAndOtherCompensation { get; set; }

        /// <summary>
        /// A flag only; setting it does not zero the amounts below.
        /// </summary>
        public bool NoWagesTipsOrOtherPayments { get; set; }

        public decimal TaxableSocialSecurityWages { get; set; }
        public decimal TaxableSocialSecurityWagesTotal { get; set; }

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

        public decimal TotalTaxesAfterAdjustmentsAndCredits { get; set; }

        public decimal TotalDepositsForThisYear { get; set; }

        public decimal BalanceDue { get; set; }

        public decimal Overpayment { get; set; }

        /// <summary>
        /// Free text rather than an enum, so any value is accepted as it is.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }
    }
}
