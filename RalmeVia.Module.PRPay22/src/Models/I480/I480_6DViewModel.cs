/*
 * Lists the lines of the 480.6D informative return as string fields, one per income or interest
 * category. Many categories come in pairs of plain and alternative or alternate basic tax amounts.
 * Four bool flags and a bank account number finish the form. No property is computed from another,
 * so Total and TotalAlternativeTax hold only what the caller sets.
 */
using RalmeVia.Module.PRPay22.Models.Month;
using System;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6DViewModel
    {
        public string AccumulatedGain { get; set; }
        public string DistributionsAmountsSection1023_06j { get; set; }
        public string CompensationInjuriesSection1031_01b { get; set; }
        public string DistributionsNonDeductibleRetirementAccts { get; set; }
        public string RentResidentialProperty { get; set; }
        public string InterestObligationsUSA { get; set; }
        public string InterestObligationsPR { get; set; }
        public string InterestMortgage { get; set; }
        public string InterestMortgageSubjectAlternativeTax { get; set; }
        public string OtherInterest { get; set; }
        public string OtherInterestSubjectAlternativeTax { get; set; }
        /// <summary>
        /// Obsolete here, and on the two other marked properties, only makes the compiler warn
        /// wherever the property is used in code. The property stays public and settable, so it
        /// still takes part in binding and serialization.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public string DividendsLimitedDividends { get; set; }
        [Obsolete("This property is obsolete for this version.")]
        public string DividendsLimitedDividendsAlternativeTax { get; set; }
        public string DividendsCooperative { get; set; }
        public string DividendsCooperativeAlternativeTax { get; set; }
        public string DividendsInternationalInsurer { get; set; }
        [Obsolete("This property is obsolete for this version.")]
        public string DividendsPrepayment { get; set; }
        public string DebtDischarge { get; set; }
        /// <summary>
        /// These two are named by form line and carry no other meaning in this class.
        /// </summary>
        public string Line20 { get; set; }
        public string Line21 { get; set; }
        public string OtherPayments { get; set; }
        public string OtherPaymentsAlternativeTax { get; set; }
        public string InterestOnBondsNotesOrOtherSection607056H { get; set; }
        public string DividendsFromExemptBusinessUnderSection607056E { get; set; }
        /// <summary>
        /// Not summed from the lines above. The caller must keep it consistent with them, and with
        /// TotalAlternativeTax for the alternative-tax column.
        /// </summary>
        public string Total { get; set; }
        public string TotalAlternativeTax { get; set; }
        public string OtherInterestNotSubjectAlternateBasicTax { get; set; }
        public string DividendsExemptBusinessesNotAlternateBasicTax { get; set; }
        public string DividendsAct142017 { get; set; }
        public string OtherDividends { get; set; }
        public string OtherDividendsAlternateBasicTax { get; set; }
        public string OtherDividendsNotAlternateBasicTax { get; set; }
        public string OtherPaymentsNotAlternativeTax { get; set; }
        /// <summary>
        /// These four flags default to false when unset, so a missing value cannot be told apart
        /// from an explicit "no".
        /// </summary>
        public bool Bankruptcy { get; set; }
        public bool Insolvence { get; set; }
        public bool StudentLoan { get; set; }
        public bool MortgageLoan { get; set; }
        public string BankAccountNo { get; set; }
    }
}
