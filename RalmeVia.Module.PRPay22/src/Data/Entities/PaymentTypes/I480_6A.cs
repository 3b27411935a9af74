/*
 * Holds amounts paid for I480_6A as one decimal per payment category in I480_6A_AmountPaid, which
 * has its own Total, plus two year-to-date totals on the outer class. The constructor creates
 * AmountPaid, so it is never null on a new object, and every decimal starts at zero. No code here
 * derives Total, SubYTDPaidTotal or YTDPaidTotal from the category amounts, so whoever fills the
 * object must keep them consistent.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_6A
    {
        public I480_6A()
        {
            AmountPaid = new I480_6A_AmountPaid();
        }

        public I480_6A_AmountPaid AmountPaid { get; set; }
        public decimal SubYTDPaidTotal { get; set; }
        public decimal YTDPaidTotal { get; set; }

    }

    public class I480_6A_AmountPaid
    {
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
        public decimal Total { get; set; }
    }
}
