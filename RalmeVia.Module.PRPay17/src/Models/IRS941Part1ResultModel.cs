/*
 * Carries the results of a quarterly Part 1 computation as a flat set of values. The counts of
 * employees and of COBRA recipients are ints, every money amount is a string, and three flags are
 * bools. The class does no arithmetic, so totals such as TotalSocialSecurityAndMedicare,
 * TotalLiability or BalanceDue are stored as given and never re-derived from the lines they sum.
 */
#region Using Directives

using System.Reflection;

#endregion

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS941Part1ResultModel
    {
        public int NumberOfEmployeesInThePaidPeriod { get; set; }
        public bool NoWagesTipsOrOtherPayments { get; set; }
        /// <summary>
        /// Amounts are text, so the code that fills and reads this model handles any formatting or
        /// parsing, and no numeric check happens here.
        /// </summary>
        public string TaxableSocialSecurityWages { get; set; }
        public string TaxableSocialSecurityWagesTotal { get; set; }
        public string TaxableSocialSecurityTips { get; set; }
        public string TaxableSocialSecurityTipsTotal { get; set; }
        public string TaxableMedicareWagesTips { get; set; }
        public string TaxableMedicareWagesTipsTotal { get; set; }
        public string TaxableAdditionalMedicareWagesTips { get; set; }
        public string TaxableAdditionalMedicareWagesTipsTotal { get; set; }
        public string TotalSocialSecurityAndMedicare { get; set; }
        public string TaxDueOnUnreportedTips { get; set; }
        public string TotalTaxesBeforeAdjustments { get; set; }
        public string AdjusmentForFractionsOfCents { get; set; }
        public string AdjusmentForSickPay { get; set; }
        public string AdjusmentForTipsAndGroupTermLifeInsurance { get; set; }
        public string TotalTaxesAfterAdjustments { get; set; }
        public string QualifiedSmallBusinessPayrollTaxCredit { get; set; }
        public string TotalTaxesAfterAdjustmentsAndCredits { get; set; }
        public string FirstMonthLiability { get; set; }
        public string SecondMonthLiability { get; set; }
        public string ThirdMonthLiability { get; set; }
        public string TotalLiability { get; set; }
        public string TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter { get; set; }
        public string COBRAPremiumAssistancePayments { get; set; }
        public int NumberOfIndividualsProvidedCOBRAPremiumAssistance { get; set; }
        public string SumLines11And12a { get; set; }
        public string BalanceDue { get; set; }
        public string Overpayment { get; set; }
        public string ApplyToNextReturnOrReimburse { get; set; }
        /// <summary>
        /// The two flags have no link between them, and setting one does not change the other.
        /// </summary>
        public bool ForceRecalcPart1 { get; set; }
        public bool ForceRecalc { get; set; }
    }
}
