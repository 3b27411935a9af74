/*
 * Mirrors IRS944Part1Model field for field but holds every amount as a string, so values can carry
 * display formatting. The property names match one to one, so a mapping between the two types can
 * pair them by name.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS944Part1ResultModel
    {
        public string WagesTipsAndOtherCompensation { get; set; }
        public string FederalIncomeTaxWithheldWagesTipsAndOtherCompensation { get; set; }

        /// <summary>
        /// Stays a bool, the only non-text field here, because it is a flag rather than an amount.
        /// </summary>
        public bool NoWagesTipsOrOtherPayments { get; set; }

        public string TaxableSocialSecurityWages { get; set; }
        public string TaxableSocialSecurityWagesTotal { get; set; }

        public string TaxableSocialSecurityTips { get; set; }
        public string TaxableSocialSecurityTipsTotal { get; set; }

        public string TaxableMedicareWagesTips { get; set; }
        public string TaxableMedicareWagesTipsTotal { get; set; }

        public string TaxableAdditionalMedicareWagesTips { get; set; }

        public string TaxableAdditionalMedicareWagesTipsTotal { get; set; }

        public string TotalSocialSecurityAndMedicare { get; set; }
        public string TotalTaxesBeforeAdjustments { get; set; }

        public string CurrentYearsAdjustments { get; set; }

        public string TotalTaxesAfterAdjustments { get; set; }

        public string QualifiedSmallBusinessTaxCredit { get; set; }

        public string TotalTaxesAfterAdjustmentsAndCredits { get; set; }

        public string TotalDepositsForThisYear { get; set; }

        public string BalanceDue { get; set; }

        public string Overpayment { get; set; }

        public string ApplyToNextReturnOrReimburse { get; set; }
    }
}
