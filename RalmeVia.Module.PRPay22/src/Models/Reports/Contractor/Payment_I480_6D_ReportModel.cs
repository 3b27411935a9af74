/*
 * Report row in the 6D layout: shared header fields, a long list of decimal amounts by category,
 * and a BankAccountNo string. No total is stored or computed, so any summing across these
 * categories is done outside this class. Several categories come in variants whose names end in
 * AlternativeTax, AlternateBasicTax or a Not... form, and each variant is a separate property
 * rather than one amount with a flag.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Payment_I480_6D_ReportModel : IPaymentI480Report
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId    { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        public decimal I480_6DAccumulatedGain { get; set; }
        public decimal I480_6DDistributionsAmountsSection1023_06j { get; set; }
        public decimal I480_6DCompensationInjuriesSection1031_01b { get; set; }
        public decimal I480_6DDistributionsNonDeductibleRetirementAccts { get; set; }
        public decimal I480_6DRentResidentialProperty { get; set; }
        public decimal I480_6DInterestObligationsUSA { get; set; }
        public decimal I480_6DInterestObligationsPR { get; set; }
        public decimal I480_6DInterestMortgage { get; set; }
        public decimal I480_6DInterestOnBondsNotesOrOtherSection607056H { get; set; }
        public decimal I480_6DOtherInterest { get; set; }
        public decimal I480_6DDividendsCooperative { get; set; }
        public decimal I480_6DDividendsInternationalInsurer { get; set; }
        public decimal I480_6DDebtDischarge { get; set; }
        public decimal I480_6DLine20 { get; set; }
        public decimal I480_6DLine21 { get; set; }
        public decimal I480_6DOtherPayments { get; set; }
        /// <summary>
        /// These ...AlternativeTax amounts are independent properties; nothing here ties them to
        /// the plain InterestMortgage, OtherInterest, DividendsCooperative or OtherPayments values.
        /// </summary>
        public decimal I480_6DInterestMortgageSubjectAlternativeTax { get; set; }
        public decimal I480_6DOtherInterestSubjectAlternativeTax { get; set; }
        public decimal I480_6DDividendsCooperativeAlternativeTax { get; set; }
        public decimal I480_6DOtherPaymentsAlternativeTax { get; set; }
        public decimal I480_6DOtherInterestNotSubjectAlternateBasicTax { get; set; }
        public decimal I480_6DDividendsExemptBusinessesNotAlternateBasicTax { get; set; }
        public decimal I480_6DDividendsAct142017 { get; set; }
        /// <summary>
        /// This property's prefix has a doubled D, so code that looks it up by name must use it
        /// exactly as written.
        /// </summary>
        public decimal I480_6DDDividendsFromExemptBusinessUnderSection607056E { get; set; }
        public decimal I480_6DOtherDividends { get; set; }
        public decimal I480_6DOtherDividendsAlternateBasicTax { get; set; }
        public decimal I480_6DOtherDividendsNotAlternateBasicTax { get; set; }
        public decimal I480_6DOtherPaymentsNotAlternativeTax { get; set; }
        /// <summary>
        /// The only string among the amounts; because it is kept as text, any leading zeros or
        /// separators in the number survive as given.
        /// </summary>
        public string BankAccountNo { get; set; }
    }
}
