/*
 * Defines flat report rows for payments made to contractors: one general row per payment, a
 * per-contractor year sum, and one row shape for each of the 480.6B, 480.6C and 480.6D informative
 * forms. The classes hold data only. Money is decimal throughout, and every total field is stored
 * as set rather than computed from its lines, so whoever fills a row must keep totals and lines in
 * step. The form rows have a nullable PayDate and a string InformativeTypeId, while the general
 * row uses a non-null date and an enum.
 */
#region Using Directives

using System;
using RalmeVia.Module.PRPay17.Data.Enums;

#endregion

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// General payment row, whose form-specific amounts live in Informative rather than in typed
    /// fields.
    /// </summary>
    public class PaymentReportModel
    {
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string CompanyEIN { get; set; }
        public string ContractorId { get; set; }
        public string ContractorSSN { get; set; }
        public string AlternateId { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        public DateTime PayDate { get; set; }
        public string BusinessUnit { get; set; }
        /// <summary>
        /// Typed as the InformativeType enum here, while the form rows below declare
        /// InformativeTypeId as a string.
        /// </summary>
        public InformativeType InformativeTypeId { get; set; }
        /// <summary>
        /// Declared dynamic, so member access on it is bound at run time: a misspelled or absent
        /// member compiles and then throws RuntimeBinderException when reached.
        /// </summary>
        public dynamic Informative { get; set; }
        public string ReferenceNo { get; set; }
        public bool IsLocked { get; set; }
    }

    /// <summary>
    /// Pairs a contractor and date with two decimal amounts. Total is set on its own and is not
    /// summed from Services.
    /// </summary>
    public class PaymentYearSumation
    {
        public string ContractorId { get; set; }
        public DateTime PayDate { get; set; }
        public Decimal Services { get; set; }
        public Decimal Total { get; set; }
    }

    /// <summary>
    /// Row for the 480.6B form: a set of paid lines ending in I480_6ABAmountPaidTotal, then a
    /// shorter set of withheld lines ending in I480_6ABAmountWithheldTotal. Not every paid line has
    /// a withheld twin, since commissions, rents, dividends with no withholding, interest with no
    /// withholding and gross proceeds appear only on the paid side.
    /// </summary>
    public class Payment_I480_6B_ReportModel
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorId { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        /// <summary>
        /// Nullable on the form rows, so a row may carry no pay date at all.
        /// </summary>
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }
        public decimal I480_6ABAmountPaidPaymentsIndividual { get; set; }
        public decimal I480_6ABAmountPaidPaymentsCorporation { get; set; }
        public decimal I480_6ABAmountPaidPaymentsJudicial { get; set; }
        public decimal I480_6ABAmountPaidCommissions { get; set; }
        public decimal I480_6ABAmountPaidRents { get; set; }
        public decimal I480_6ABAmountPaidDividendsNoWithholding { get; set; }
        public decimal I480_6ABAmountPaidDividendsWithhold10 { get; set; }
        public decimal I480_6ABAmountPaidDividendsWithhold15 { get; set; }
        public decimal I480_6ABAmountPaidDividendsIndustrial { get; set; }
        /// <summary>
        /// Marked Obsolete without the error flag, so reading or writing it compiles with a warning
        /// and the value is still kept. The other Obsolete members in this file behave the same
        /// way.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public decimal I480_6ABAmountPaidInterestNoWithholding { get; set; }
        public decimal I480_6ABAmountPaidInterestSection04 { get; set; }
        public decimal I480_6ABAmountPaidInterestSection05B { get; set; }
        [Obsolete("This property is obsolete for this version.")]
        public decimal I480_6ABAmountPaidPartnershipDistributions { get; set; }
        public decimal I480_6ABAmountPaidCompensationPaidSport { get; set; }
        public decimal I480_6ABAmountPaidDividendsAct142017 { get; set; }
        public decimal I480_6ABAmountPaidOtherPayments { get; set; }
        public decimal I480_6ABAmountPaidGrossProceeds { get; set; }
        /// <summary>
        /// Holds whatever was assigned and does not add up the paid lines above, so changing a line
        /// leaves this total stale until it is set again.
        /// </summary>
        public decimal I480_6ABAmountPaidTotal { get; set; }
        public decimal I480_6ABAmountWithheldPaymentsIndividual { get; set; }
        public decimal I480_6ABAmountWithheldPaymentsCorporation { get; set; }
        public decimal I480_6ABAmountWithheldPaymentsJudicial { get; set; }
        public decimal I480_6ABAmountWithheldDividendsWithhold10 { get; set; }
        public decimal I480_6ABAmountWithheldDividendsWithhold15 { get; set; }
        public decimal I480_6ABAmountWithheldDividendsIndustrial { get; set; }
        public decimal I480_6ABAmountWithheldInterestSection04 { get; set; }
        public decimal I480_6ABAmountWithheldInterestSection05B { get; set; }
        [Obsolete("This property is obsolete for this version.")]
        public decimal I480_6ABAmountWithheldPartnershipDistributions { get; set;}
        public decimal I480_6ABAmountWithheldCompensationPaidSport { get; set; }
        public decimal I480_6ABAmountWithheldDividendsAct142017 { get; set; }
        public decimal I480_6ABAmountWithheldOtherPayments { get; set; }
        public decimal I480_6ABAmountWithheldTotal { get; set; }
    }

    /// <summary>
    /// Row for the 480.6C form, keyed by AlternateId where the 480.6B row has ContractorId. Its
    /// paid and withheld lines pair up one to one, and each side ends in a total. It adds
    /// year-to-date and sub year-to-date figures for paid amounts and services.
    /// </summary>
    public class Payment_I480_6C_ReportModel
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string AlternateId { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }
        /// <summary>
        /// The year-to-date fields are separate stored values, and none is computed from the
        /// per-line amounts or from each other.
        /// </summary>
        public decimal I480_6CYTDPaidTotal { get; set; }
        public decimal I480_6CSubYTDPaidTotal { get; set; }
        public decimal I480_6CYTDServicesTotal { get; set; }
        public decimal I480_6CSubYTDServicesTotal { get; set; }
        public decimal I480_6CAmountPaidSalariesWagesCompensations { get; set; }
        public decimal I480_6CAmountPaidServicesRenderedIndependentContractors { get; set; }
        public decimal I480_6CAmountPaidCompensationPaidByIntlAsscFedSportTeam { get; set; }
        public decimal I480_6CAmountPaidSaleOfProperty { get; set; }
        public decimal I480_6CAmountPaidDividends { get; set; }
        public decimal I480_6CAmountPaidDividends10 { get; set; }
        public decimal I480_6CAmountPaidDividends15 { get; set; }
        public decimal I480_6CAmountPaidRoyalties { get; set; }
        public decimal I480_6CAmountPaidRoyaltiesGreater10Pct { get; set; }
        public decimal I480_6CAmountPaidInterest { get; set; }
        public decimal I480_6CAmountPaidRents { get; set; }
        public decimal I480_6CAmountPaidPublicShows { get; set; }
        public decimal I480_6CAmountPaidPartnershipsDistributions { get; set; }
        public decimal I480_6CAmountPaidOthers { get; set; }
        public decimal I480_6CAmountPaidTotal { get; set; }
        public decimal I480_6CAmountWithheldSalariesWagesCompensations { get; set; }
        public decimal I480_6CAmountWithheldServicesRenderedIndependentContractors { get; set; }
        public decimal I480_6CAmountWithheldCompensationPaidByIntlAsscFedSportTeam { get; set; }
        public decimal I480_6CAmountWithheldSaleOfProperty { get; set; }
        public decimal I480_6CAmountWithheldDividends { get; set; }
        public decimal I480_6CAmountWithheldDividends10 { get; set; }
        public decimal I480_6CAmountWithheldDividends15 { get; set; }
        public decimal I480_6CAmountWithheldRoyalties { get; set; }
        public decimal I480_6CAmountWithheldRoyaltiesGreater10Pct { get; set; }
        public decimal I480_6CAmountWithheldInterest { get; set; }
        public decimal I480_6CAmountWithheldRents { get; set; }
        public decimal I480_6CAmountWithheldPublicShows { get; set; }
        public decimal I480_6CAmountWithheldPartnershipsDistributions { get; set; }
        public decimal I480_6CAmountWithheldOthers { get; set; }
        public decimal I480_6CAmountWithheldTotal { get; set; }
        /// <summary>
        /// These are the withheld-side counterparts of the YTD and sub YTD services figures. No
        /// withheld counterpart exists for I480_6CYTDPaidTotal or I480_6CSubYTDPaidTotal.
        /// </summary>
        public decimal I480_6CAmountWithheldYTDServicesTotal { get; set; }
        public decimal I480_6CAmountWithheldSubYTDServicesTotal { get; set; }

    }

    /// <summary>
    /// Row for the 480.6D form: amounts only, with no withheld figures and no line total, plus a
    /// BankAccountNo string. Several income kinds appear two or three times, split by whether they
    /// are subject to an alternative or alternate basic tax. Each split is its own field, and
    /// nothing ties the split fields back to a combined amount.
    /// </summary>
    public class Payment_I480_6D_ReportModel
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }
        public decimal I480_6DAccumulatedGain { get; set; }
        public decimal I480_6DDistributionsAmountsSection1023_06j { get; set; }
        public decimal I480_6DCompensationInjuriesSection1031_01b { get; set; }
        public decimal I480_6DDistributionsNonDeductibleRetirementAccts { get; set; }
        public decimal I480_6DCompensationLiquidationCloseBusinessAct80_May30_1976 { get; set; }
        public decimal I480_6DRentResidentialProperty { get; set; }
        public decimal I480_6DInterestObligationsUSA { get; set; }
        public decimal I480_6DInterestObligationsPR { get; set; }
        public decimal I480_6DInterestMortgage { get; set; }
        public decimal I480_6DOtherInterest { get; set; }
        [Obsolete("This property is obsolete for this version.")]
        public decimal I480_6DDividendsLimitedDividends { get; set; }
        public decimal I480_6DDividendsCooperative { get; set; }
        public decimal I480_6DDividendsInternationalInsurer { get; set; }
        [Obsolete("This property is obsolete for this version.")]
        public decimal I480_6DDividendsPrepayment { get; set; }
        public decimal I480_6DDebtDischarge { get; set; }
        public decimal I480_6DOtherPayments { get; set; }
        public decimal I480_6DCompLiquidationCloseBusinessAct80_May30_1976SubAltTax { get; set; }
        public decimal I480_6DInterestMortgageSubjectAlternativeTax { get; set; }
        public decimal I480_6DOtherInterestSubjectAlternativeTax { get; set; }
        [Obsolete("This property is obsolete for this version.")]
        public decimal I480_6DDividendsLimitedDividendsAlternativeTax { get; set; }
        public decimal I480_6DDividendsCooperativeAlternativeTax { get; set; }
        public decimal I480_6DOtherPaymentsAlternativeTax { get; set; }
        public decimal I480_6DOtherInterestNotSubjectAlternateBasicTax { get; set; }
        public decimal I480_6DDividendsExemptBusinessesNotAlternateBasicTax { get; set; }
        public decimal I480_6DDividendsAct142017 { get; set; }
        public decimal I480_6DOtherDividends { get; set; }
        public decimal I480_6DOtherDividendsAlternateBasicTax { get; set; }
        public decimal I480_6DOtherDividendsNotAlternateBasicTax { get; set; }
        public decimal I480_6DOtherPaymentsNotAlternativeTax { get; set; }
        /// <summary>
        /// The only non-amount field after the contractor identity, stored as text like the other
        /// identifiers.
        /// </summary>
        public string BankAccountNo { get; set; }
    }
}
