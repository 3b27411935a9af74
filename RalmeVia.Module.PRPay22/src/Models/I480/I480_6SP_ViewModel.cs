/*
 * Holds paid and withheld amounts as text in two nested objects created by the constructor, plus
 * separate Sub and YTD totals and five yes-or-no flags. Each total is its own string: nothing here
 * derives SubYTDPaidTotal from the categories or YTDPaidTotal from the sub total, so whatever
 * fills the model decides their values.
 */
using Raven.Client.Linq;
using Raven.Abstractions;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6SPViewModel
    {
        public I480_6SPViewModel()
        {
            AmountPaid = new I480_6SPAmountPaidViewModel();
            AmountWithheld = new I480_6SPAmountWithheldViewModel();
        }
        public I480_6SPAmountPaidViewModel AmountPaid { get; set; }
        public I480_6SPAmountWithheldViewModel AmountWithheld { get; set; }
        public string SubYTDServicesTotal { get; set; }
        public string SubYTDPaidTotal { get; set; }
        public string SubYTDWithheldTotal { get; set; }
        public string YTDServicesTotal { get; set; }
        public string YTDWithheldTotal { get; set; }
        public string YTDPaidTotal { get; set; }
        /// <summary>
        /// These flags are bools, so all five read false on a new instance.
        /// </summary>
        public bool HealthServices { get; set; }
        public bool PhysiciansAct142017 { get; set; }
        public bool SwornStatementProvider { get; set; }
        public bool OutsourcedServices { get; set; }
        public bool HealthProfessionalsLett201 { get; set; }
    }

    public class I480_6SPAmountPaidViewModel
    {
        public string PaymentsServicesIndividualsNotWithholding { get; set; }
        public string PaymentsServicesCorporationsPartnerships { get; set; }
        public string PaymentsServicesIndividualsWithholding { get; set; }
        public string PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public string ReimbursedExpenses { get; set; }
        public string ResponsibilityPaymentHealthProviders { get; set; }
        /// <summary>
        /// Unlike the 6SP2 classes, each nested object here carries its own Total string next to
        /// its categories.
        /// </summary>
        public string Total { get; set; }
    }

    public class I480_6SPAmountWithheldViewModel
    {
        public string PaymentsServicesIndividualsWithholding { get; set; }
        public string PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public string SpecialContributionProfessionalAdvisoryAct482013 { get; set; }
        /// <summary>
        /// Two of the three withheld categories share names with paid categories above.
        /// </summary>
        public string Total { get; set; }
    }
}
