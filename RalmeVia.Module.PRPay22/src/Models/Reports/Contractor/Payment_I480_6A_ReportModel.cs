/*
 * Report row for one contractor's payments in the 6A layout: shared header fields, then one
 * decimal per payment category. The header set matches the other IPaymentI480Report models except
 * for ContractorId, which only this model and the 6B model carry.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Payment_I480_6A_ReportModel : IPaymentI480Report
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorId { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId    { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        public decimal Rents { get; set; }
        public decimal InterestSection04 { get; set; }
        public decimal InterestSection05B { get; set; }
        public decimal OtherInterests { get; set; }
        public decimal DividendsNoWithholding { get; set; }
        public decimal CapitalGainDistributions { get; set; }
        public decimal DebtDischarge { get; set; }
        public decimal Royalties { get; set; }
        public decimal PaymentsVirtualTechnologyToolsOtherSubscriptions { get; set; }
        public decimal ProfessionalAssociationsFees { get; set; }
        public decimal HomeownersAssociationsFeesPaid { get; set; }
        public decimal OtherPayments { get; set; }
        public decimal GrossProceeds { get; set; }
        /// <summary>
        /// Total is a plain settable value, not derived from the fields above, so whoever fills the
        /// row must set it; left unset it stays 0 even when other amounts are non-zero.
        /// </summary>
        public decimal  Total { get; set; }
    }
}
