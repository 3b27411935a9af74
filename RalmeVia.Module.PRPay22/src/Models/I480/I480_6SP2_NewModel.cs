/*
 * Numeric counterpart of the string-based 6SP2 view model: it holds the same amount categories as
 * decimals, split into paid and withheld objects that the constructor creates. TotalAmountPaid and
 * TotalAmountWithheld are stored values that start at zero and are not computed from the
 * categories, so a caller that changes a category must also update the matching total.
 */
namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6SP2NewModel
    {
        public I480_6SP2NewModel()
        {
            AmountPaid = new I480_6SP2AmountPaidNewModel();
            AmountWithheld = new I480_6SP2AmountWithheldNewModel();
        }
        public string Id { get; set; }
        public I480_6SP2AmountPaidNewModel AmountPaid { get; set; }
        public I480_6SP2AmountWithheldNewModel AmountWithheld { get; set; }
        public decimal TotalAmountPaid { get; set; }
        public decimal TotalAmountWithheld { get; set; }
        /// <summary>
        /// The count is text even here, where the amounts are decimal.
        /// </summary>
        public string TotalCount { get; set; }
    }

    public class I480_6SP2AmountPaidNewModel
    {
        public decimal PaymentsServicesIndividualsNotWithholding { get; set; }
        public decimal PaymentsServicesCorporationsPartnerships { get; set; }
        public decimal PaymentsServicesIndividualsWithholding { get; set; }
        public decimal PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public decimal ReimbursedExpenses { get; set; }
        public decimal ResponsibilityPaymentHealthProviders { get; set; }
    }

    public class I480_6SP2AmountWithheldNewModel
    {
        public decimal PaymentsServicesIndividualsWithholding { get; set; }
        public decimal PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
        public decimal SpecialContributionProfessionalAdvisoryAct482013 { get; set; }
    }
}
