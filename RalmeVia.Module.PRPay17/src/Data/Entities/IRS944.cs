/*
 * Holds the two parts of a yearly 944 return as plain properties: Part1 carries wage, tax, deposit
 * and balance figures, and Part2 the deposit-threshold flags and a month-by-month liability
 * schedule. Neither class computes anything.
 */
namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class IRS944Part1
    {
        public decimal WagesTipsAndOtherCompensation { get; set; }

        public decimal FederalIncomeTaxWithheldWagesTipsAndOtherCompensation { get; set; }

        /// <summary>
        /// Stored separately from the amounts; nothing here ties it to
        /// WagesTipsAndOtherCompensation being zero.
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
        /// Free text; no set of allowed values is enforced here.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }
    }

    public class IRS944Part2
    {
        /// <summary>
        /// The two threshold flags are independent booleans; nothing in this class stops both or
        /// neither from being set.
        /// </summary>
        public bool IsLessThan2500 { get; set; }

        public bool Is2500OrMore { get; set; }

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
        /// Not derived from the twelve months here; callers keep it equal to their sum when it has
        /// to match.
        /// </summary>
        public decimal Total { get; set; }
    }
}
