/*
 * Flattens one contractor payment into an I480_6A report row: company and contractor identity, pay
 * date, informative type as a string, and one decimal per payment category with totals.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class Payment_I480_6A_ReportModel
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorId { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }

        public string ContractorTypeId { get; set; }

        /// <summary>
        /// Nullable, so a row can carry no pay date.
        /// </summary>
        public System.DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        public decimal I480_6ABAmountPaidPaymentsIndividual { get; set; }
        public decimal I480_6ABAmountPaidPaymentsCorporation { get; set; }
        public decimal I480_6ABAmountPaidCommissions { get; set; }
        public decimal I480_6ABAmountPaidRents { get; set; }
        public decimal I480_6ABAmountPaidDividendsNoWithholding { get; set; }
        public decimal I480_6ABAmountPaidDividendsWithhold10 { get; set; }
        public decimal I480_6ABAmountPaidDividendsWithhold15 { get; set; }
        public decimal I480_6ABAmountPaidDividendsIndustrial { get; set; }
        public decimal I480_6ABAmountPaidCapitalGainDistributions { get; set; }
        /// <summary>
        /// The Obsolete attribute makes each use raise a build warning, yet the property still
        /// stores and returns a value.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public decimal I480_6ABAmountPaidInterestNoWithholding { get; set; }
        public decimal I480_6ABAmountPaidInterestSection04 { get; set; }
        public decimal I480_6ABAmountPaidInterestSection05B { get; set; }
        [Obsolete("This property is obsolete for this version.")]
        public decimal I480_6ABAmountPaidPartnershipDistributions { get; set; }
        public decimal I480_6ABAmountPaidOtherPayments { get; set; }
        public decimal I480_6ABAmountPaidGrossProceeds { get; set; }
        /// <summary>
        /// AmountPaidTotal, ABTotal and AmountWithheldTotal are stored figures; none is summed from
        /// the category amounts here, so each holds whatever the code filling the row sets.
        /// </summary>
        public decimal I480_6ABAmountPaidTotal { get; set; }
        public decimal I480_6ABTotal { get; set; }
        public decimal I480_6ABAmountWithheldTotal { get; set; }
    }
}
