/*
 * Holds one row for the 4806SP informative report: payee and document identifiers, an exempt code,
 * six paid amounts and three withheld amounts. It is plain data with no behaviour.
 */
namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Informative4806SPReportModel
    {
        public string Id { get; set; }
        public string SocialSecurity { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public string OriginalSerialNumber { get; set; }
        public string ConfirmationNumber { get; set; }
        public string DocumentType { get; set; }
        public string ExemptCode { get; set; }
        public decimal PaymentsServicesIndividualsNotWithholding { get; set; }
        public decimal PaymentsServicesCorporationsPartnerships { get; set; }
        public decimal PaymentsServicesIndividualsWithholding { get; set; }
        public decimal PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public decimal ReimbursedExpenses { get; set; }
        public decimal ResponsibilityPaymentHealthProviders { get; set; }
        /// <summary>
        /// Two of the withheld amounts pair by name with the "Withholding" service payments above.
        /// The third, the special contribution, has no paid counterpart in this class.
        /// </summary>
        public decimal WithheldPaymentsServicesIndividualsWithholding { get; set; }
        public decimal WithheldPaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public decimal WithheldSpecialContributionProfessionalAdvisoryAct482013 { get; set; }
    }
}
