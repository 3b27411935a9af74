/*
 * Holds one contractor's row for the 6SP variant of the I480 payment report: the shared header
 * fields, six amounts paid by category and three amounts withheld. Its categories match those in
 * Informative4806SPReportModel with an AmountPaid or AmountWithheld prefix, but nothing here
 * converts between the two.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Payment_I480_6SP_ReportModel: IPaymentI480Report
    {
        public string CompanyName { get; set; }
        public string EIN { get; set; }
        public string ContractorSSN { get; set; }
        public string ContractorName { get; set; }
        public string ContractorCompany { get; set; }
        public string ContractorTypeId { get; set; }
        public DateTime? PayDate { get; set; }
        public string InformativeTypeId { get; set; }

        public decimal AmountPaidPaymentsServicesIndividualsNotWithholding { get; set; }
        public decimal AmountPaidPaymentsServicesCorporationsPartnerships { get; set; }
        public decimal AmountPaidPaymentsServicesIndividualsWithholding { get; set; }
        public decimal AmountPaidPaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public decimal AmountPaidReimbursedExpenses { get; set; }
        public decimal AmountPaidResponsibilityPaymentHealthProviders { get; set; }
        /// <summary>
        /// Withheld amounts are stored independently of the paid ones; no rate or check links them.
        /// </summary>
        public decimal AmountWithheldPaymentsServicesIndividualsWithholding { get; set; }
        public decimal AmountWithheldPaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public decimal AmountWithheldSpecialContributionProfessionalAdvisoryAct482013 { get; set; }
    }
}
