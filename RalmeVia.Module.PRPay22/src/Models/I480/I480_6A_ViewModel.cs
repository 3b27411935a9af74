/*
 * Holds one form's paid amounts as text for display, grouped in a nested category object with two
 * running totals beside it.
 */
namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6AViewModel
    {
        /// <summary>
        /// Creating AmountPaid here lets a new view model be filled category by category without a
        /// null check, although the setter can still replace it with null.
        /// </summary>
        public I480_6AViewModel()
        {
            AmountPaid = new I480_6A_AmountPaidViewModel();
        }
        public I480_6A_AmountPaidViewModel AmountPaid { get; set; }
        public string SubYTDPaidTotal { get; set; }
        public string YTDPaidTotal { get; set; }
    }

    public class I480_6A_AmountPaidViewModel
    {
        /// <summary>
        /// Every category is a string, so an unset one is null rather than zero.
        /// </summary>
        public string Commissions { get; set; }
        public string Rents { get; set; }
        public string InterestSection04 { get; set; }
        public string InterestSection05B { get; set; }
        public string OtherInterests { get; set; }
        public string DividendsNoWithholding { get; set; }
        public string CapitalGainDistributions { get; set; }
        public string DebtDischarge { get; set; }
        public string Royalties { get; set; }
        public string PaymentsVirtualTechnologyToolsOtherSubscriptions { get; set; }
        public string ProfessionalAssociationsFees { get; set; }
        public string HomeownersAssociationsFeesPaid { get; set; }
        public string OtherPayments { get; set; }
        public string GrossProceeds { get; set; }
        public string Total { get; set; }
    }
}
