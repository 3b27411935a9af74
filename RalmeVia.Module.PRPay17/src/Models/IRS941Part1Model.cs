/*
 * Holds the IRS941 part 1 figures as plain stored values: employee count, taxable wages and tips
 * with their totals, adjustments, monthly liabilities, deposits, COBRA assistance, balance due or
 * overpayment, and recalculation flags.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS941Part1Model
    {
        public int NumberOfEmployeesInThePaidPeriod { get; set; }

        public bool NoWagesTipsOrOtherPayments { get; set; }

        /// <summary>
        /// Each taxable amount is paired with a Total property; the two are stored independently,
        /// and no code here derives one from the other.
        /// </summary>
        public decimal TaxableSocialSecurityWages { get; set; }
        public decimal TaxableSocialSecurityWagesTotal { get; set; }
        public decimal TaxableSocialSecurityTips { get; set; }
        public decimal TaxableSocialSecurityTipsTotal { get; set; }
        public decimal TaxableMedicareWagesTips { get; set; }
        public decimal TaxableMedicareWagesTipsTotal { get; set; }
        public decimal TaxableAdditionalMedicareWagesTips { get; set; }
        public decimal TaxableAdditionalMedicareWagesTipsTotal { get; set; }

        public decimal TotalSocialSecurityAndMedicare { get; set; }
        public decimal TaxDueOnUnreportedTips { get; set; } // BlockLine 08
        /// <summary>
        /// The before-adjustment total, the adjustments and the after-adjustment total are
        /// independent properties, so the caller keeps them consistent.
        /// </summary>
        public decimal TotalTaxesBeforeAdjustments { get; set; }
        public decimal AdjusmentForFractionsOfCents { get; set; }
        public decimal AdjusmentForSickPay { get; set; }
        public decimal AdjusmentForTipsAndGroupTermLifeInsurance { get; set; }
        public decimal TotalTaxesAfterAdjustments { get; set; }
        public decimal QualifiedSmallBusinessPayrollTaxCredit { get; set; }
        public decimal TotalTaxesAfterAdjustmentsAndCredits { get; set; }
        /// <summary>
        /// Nothing here checks that TotalLiability equals the sum of the three month liabilities.
        /// </summary>
        public decimal FirstMonthLiability { get; set; }
        public decimal SecondMonthLiability { get; set; }
        public decimal ThirdMonthLiability { get; set; }
        public decimal TotalLiability { get; set; }
        public decimal TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter { get; set; }
        public decimal COBRAPremiumAssistancePayments { get; set; }
        public int NumberOfIndividualsProvidedCOBRAPremiumAssistance { get; set; } 
        public decimal SumLines11And12a { get; set; }
        public decimal BalanceDue { get; set; }
        public decimal Overpayment { get; set; }
        /// <summary>
        /// Stored as free text rather than a bool or enum, so any string is accepted.
        /// </summary>
        public string ApplyToNextReturnOrReimburse { get; set; }
        /// <summary>
        /// Two separate flags, both false on a new instance.
        /// </summary>
        public bool ForceRecalcPart1 { get; set; }
        public bool ForceRecalc { get; set; }
    }
}
