/*
 * Text form of the 6SP2 figures, using the same property names as I480_6SP2NewModel plus a
 * CompanyId. Unlike that class it has no constructor, so AmountPaid and AmountWithheld start null.
 * They must be assigned before any of their fields are set, or a NullReferenceException follows.
 */
using Raven.Client.Linq;
using Raven.Abstractions;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6SP2ViewModel
    {
        public string Id { get; set; }
        public string CompanyId { get; set; }
        public string TotalCount { get; set; }
        public I480_6SP2AmountPaidViewModel AmountPaid { get; set; }
        public I480_6SP2AmountWithheldViewModel AmountWithheld { get; set; }
        public string TotalAmountPaid { get; set; }
        public string TotalAmountWithheld { get; set; }
    }

    public class I480_6SP2AmountPaidViewModel
    {
        public string PaymentsServicesIndividualsNotWithholding { get; set; }
        public string PaymentsServicesCorporationsPartnerships { get; set; }
        public string PaymentsServicesIndividualsWithholding { get; set; }
        public string PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public string ReimbursedExpenses { get; set; }
        public string ResponsibilityPaymentHealthProviders { get; set; }
    }

    public class I480_6SP2AmountWithheldViewModel
    {
        /// <summary>
        /// Two of the three withheld names repeat paid names, which pairs each of those withholding
        /// categories with its paid amount.
        /// </summary>
        public string PaymentsServicesIndividualsWithholding { get; set; }
        public string PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public string SpecialContributionProfessionalAdvisoryAct482013 { get; set; }
    }
}
