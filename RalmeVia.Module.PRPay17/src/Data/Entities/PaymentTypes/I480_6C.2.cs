/*
 * Defines two plain amount holders: per-category withholding amounts, and the line amounts, flags
 * and bank account of an I480_6D record. Neither class computes anything. Every total is a stored
 * value that whoever fills the record must keep consistent with its parts. Members marked Obsolete
 * still hold values, but referencing them raises an Obsolete warning.
 */
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes
{
    public class I480_6CAmountWithheld
    {
        public decimal SalariesWagesCompensations { get; set; }
        public decimal ServicesRenderedIndependentContractors { get; set; }
        public decimal CompensationPaidByIntlAsscFedSportTeam { get; set; }
        public decimal SaleOfProperty { get; set; }
        public decimal Dividends10 { get; set; }
        public decimal Dividends15 { get; set; }
        public decimal Dividends { get; set; }
        public decimal Royalties { get; set; }
        public decimal RoyaltiesGreater10Pct { get; set; }
        public decimal Interest { get; set; }
        public decimal Rents { get; set; }
        public decimal PublicShows { get; set; }
        [Obsolete("This property is obsolete for this version.")]
        public decimal PartnershipsDistributions { get; set; }
        public decimal Others { get; set; }
        /// <summary>
        /// Stored, not derived, because nothing here sums the category fields. For example,
        /// Interest 50 and Rents 30 leave Total at 0 until it is assigned.
        /// </summary>
        public decimal Total { get; set; }
    }

    public class I480_6D
    {
        public decimal AccumulatedGain { get; set; }
        public decimal DistributionsAmountsSection1023_06j { get; set; }
        public decimal CompensationInjuriesSection1031_01b { get; set; }
        public decimal DistributionsNonDeductibleRetirementAccts { get; set; }
        public decimal CompensationLiquidationCloseBusinessAct80_May30_1976 { get; set; }
        public decimal CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax { get; set; }
        public decimal RentResidentialProperty { get; set; }
        public decimal InterestObligationsUSA { get; set; }
        public decimal InterestObligationsPR { get; set; }
        public decimal InterestMortgage { get; set; }
        public decimal InterestMortgageSubjectAlternativeTax { get; set; }
        public decimal OtherInterest { get; set; }
        public decimal OtherInterestSubjectAlternativeTax { get; set; }
        /// <summary>
        /// This is one of three Obsolete members in I480_6D, together with
        /// DividendsLimitedDividendsAlternativeTax and DividendsPrepayment.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public decimal DividendsLimitedDividends { get; set; }
        [Obsolete("This property is obsolete for this version.")]
        public decimal DividendsLimitedDividendsAlternativeTax { get; set; }
        public decimal DividendsCooperative { get; set; }
        public decimal DividendsCooperativeAlternativeTax { get; set; }
        public decimal DividendsInternationalInsurer { get; set; }
        [Obsolete("This property is obsolete for this version.")]
        public decimal DividendsPrepayment { get; set; }
        public decimal DebtDischarge { get; set; }
        public decimal OtherPayments { get; set; }
        public decimal OtherPaymentsAlternativeTax { get; set; }
        /// <summary>
        /// Total and TotalAlternativeTax are two independent stored values, and nothing here
        /// derives either one from the line fields.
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
        /// These are four independent flags. Nothing here makes them mutually exclusive, so several
        /// can be true at once.
        /// </summary>
        public bool Bankruptcy { get; set; }
        public bool Insolvence { get; set; }
        public bool StudentLoan { get; set; }
        public bool MortgageLoan { get; set; }
        /// <summary>
        /// The only text field in I480_6D, and it stays null until assigned.
        /// </summary>
        public string BankAccountNo { get; set; }
    }
}
