/*
 * Holds one decimal per reported payment category for I480_6D, four boolean condition flags and a
 * bank account number as text. There is no constructor, so every decimal starts at zero, every
 * flag at false and BankAccountNo at null. Several categories come in related groups. For example,
 * OtherInterest goes with OtherInterestSubjectAlternativeTax and
 * OtherInterestNotSubjectAlternateBasicTax, and Total goes with TotalAlternativeTax. Nothing in
 * the class sums the categories into either total.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_6D
    {
        public decimal AccumulatedGain { get; set; }
        public decimal DistributionsAmountsSection1023_06j { get; set; }
        public decimal CompensationInjuriesSection1031_01b { get; set; }
        public decimal DistributionsNonDeductibleRetirementAccts { get; set; }
        public decimal RentResidentialProperty { get; set; }
        public decimal InterestObligationsUSA { get; set; }
        public decimal InterestObligationsPR { get; set; }
        public decimal InterestMortgage { get; set; }
        public decimal InterestMortgageSubjectAlternativeTax { get; set; }
        public decimal OtherInterest { get; set; }
        public decimal OtherInterestSubjectAlternativeTax { get; set; }
        /// <summary>
        /// The three obsolete members all have error set to false, so existing references compile
        /// with warnings. Being decimals, they still read as zero unless set.
        /// </summary>
        [System.Obsolete("This property is obsolete for this version.", false)]
        public decimal DividendsLimitedDividends { get; set; }
        [System.Obsolete("This property is obsolete for this version.", false)]
        public decimal DividendsLimitedDividendsAlternativeTax { get; set; }
        public decimal DividendsCooperative { get; set; }
        public decimal DividendsCooperativeAlternativeTax { get; set; }
        public decimal DividendsInternationalInsurer { get; set; }
        [System.Obsolete("This property is obsolete for this version.", false)]
        public decimal DividendsPrepayment { get; set; }
        public decimal DebtDischarge { get; set; }
        public decimal Line20 { get; set; }
        public decimal Line21 { get; set; }
        public decimal OtherPayments { get; set; }
        public decimal OtherPaymentsAlternativeTax { get; set; }
        public decimal InterestOnBondsNotesOrOtherSection607056H { get; set; }
        public decimal DividendsFromExemptBusinessUnderSection607056E { get; set; }
        /// <summary>
        /// Total and TotalAlternativeTax are both stored independently, so a change to any category
        /// needs a matching update to whichever total includes it.
        /// </summary>
        public decimal Total { get; set; }
        public decimal TotalAlternativeTax { get; set; }
        public decimal OtherInterestNotSubjectAlternateBasicTax { get; set; }
        public decimal DividendsExemptBusinessesNotAlternateBasicTax { get; set; }
        public decimal DividendsAct142017 { get; set; }
        public decimal OtherDividends { get; set; }
        public decimal OtherDividendsAlternateBasicTax { get; set; }
        public decimal OtherDividendsNotAlternateBasicTax { get; set; }
        public decimal OtherPaymentsNotAlternativeTax { get; set; }
        /// <summary>
        /// The four flags are independent, and nothing here stops more than one from being true at
        /// once.
        /// </summary>
        public bool Bankruptcy { get; set; }
        public bool Insolvence { get; set; }
        public bool StudentLoan { get; set; }
        public bool MortgageLoan { get; set; }
        /// <summary>
        /// Because this is a string, leading zeros and separators are kept exactly as written,
        /// which a numeric type would lose.
        /// </summary>
        public string BankAccountNo { get; set; }
    }
}
