/*
 * Holds paid and withheld amounts for I480_6SP, with subtotal and year-to-date totals and five
 * yes/no flags on the outer class. The withheld side repeats only the two withholding categories
 * of the paid side and adds SpecialContributionProfessionalAdvisoryAct482013. The constructor
 * creates both amount objects, decimals start at zero and flags start at false.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_6SP
    {
        public I480_6SP()
        {
            AmountPaid = new I480_6SPAmountPaid();
            AmountWithheld = new I480_6SPAmountWithheld();
        }

        public I480_6SPAmountPaid AmountPaid { get; set; }
        public I480_6SPAmountWithheld AmountWithheld { get; set; }
        public decimal SubYTDServicesTotal { get; set; }
        public decimal SubYTDPaidTotal { get; set; }
        public decimal SubYTDWithheldTotal { get; set; }
        public decimal YTDServicesTotal { get; set; }
        public decimal YTDWithheldTotal { get; set; }
        public decimal YTDPaidTotal { get; set; }
        public decimal DividendsPercent { get; set; }
        /// <summary>
        /// The five flags are independent booleans, and nothing here ties them to each other or to
        /// the amounts.
        /// </summary>
        public bool HealthServices { get; set; }
        public bool PhysiciansAct142017 { get; set; }
        public bool SwornStatementProvider { get; set; }
        public bool OutsourcedServices { get; set; }
        public bool HealthProfessionalsLett201 { get; set; }
    }

    public class I480_6SPAmountPaid
    {
        public decimal PaymentsServicesIndividualsNotWithholding { get; set; }
        public decimal PaymentsServicesCorporationsPartnerships { get; set; }
        public decimal PaymentsServicesIndividualsWithholding { get; set; }
        public decimal PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public decimal ReimbursedExpenses { get; set; }
        public decimal ResponsibilityPaymentHealthProviders { get; set; }
        /// <summary>
        /// Stored rather than summed. For example, categories of 1,000 and 250 give 1,250 only if
        /// the caller writes 1,250 here.
        /// </summary>
        public decimal Total { get; set; }
    }

    public class I480_6SPAmountWithheld
    {
        public decimal PaymentsServicesIndividualsWithholding { get; set; }
        public decimal PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public decimal SpecialContributionProfessionalAdvisoryAct482013 { get; set; }
        /// <summary>
        /// The withheld Total is separate from the paid Total and from YTDWithheldTotal, and each
        /// must be kept up to date on its own.
        /// </summary>
        public decimal Total { get; set; }
    }
}
