/*
 * Holds paid and withheld amounts as text in two nested objects whose ten properties carry the
 * same names, so each category lines up across both. Beside them sit several running totals as
 * strings, a percentage kept as text and one flag.
 */
namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6BViewModel
    {
        /// <summary>
        /// Both nested objects are created up front, so their fields can be set right after
        /// construction; they are null only if a caller assigns null.
        /// </summary>
        public I480_6BViewModel()
        {
            AmountPaid = new I480_6BAmountPaidViewModel();
            AmountWithheld = new I480_6BAmountWithheldViewModel();
        }
        public I480_6BAmountPaidViewModel AmountPaid { get; set; }
        public I480_6BAmountWithheldViewModel AmountWithheld { get; set; }
        public string SubYTDServicesTotal { get; set; }
        public string SubYTDPaidTotal { get; set; }
        public string SubYTDWithheldTotal { get; set; }
        public string YTDWithheldTotal { get; set; }
        public string YTDPaidTotal { get; set; }
        public string DividendsPercent { get; set; }
        /// <summary>
        /// This is a bool, so an unset flag reads as false rather than unknown.
        /// </summary>
        public bool CapitalAsset { get; set; }
    }

    public class I480_6BAmountPaidViewModel
    {
        public string PaymentsJudicial { get; set; }
        public string DividendsWithhold15 { get; set; }
        public string DividendsSubjectPreferentialRateSpecialAct { get; set; }
        public string CompensationPaidSport { get; set; }
        public string InterestSection04 { get; set; }
        public string InterestSection05B { get; set; }
        public string DividendsIndustrial { get; set; }
        public string DividendsAct142017 { get; set; }
        public string OtherPayments { get; set; }
        public string Total { get; set; }
    }

    /// <summary>
    /// Total is a stored string like the nine categories, and nothing here adds the categories into
    /// it.
    /// </summary>
    public class I480_6BAmountWithheldViewModel
    {
        public string PaymentsJudicial { get; set; }
        public string DividendsWithhold15 { get; set; }
        public string DividendsSubjectPreferentialRateSpecialAct { get; set; }
        public string CompensationPaidSport { get; set; }
        public string InterestSection04 { get; set; }
        public string InterestSection05B { get; set; }
        public string DividendsIndustrial { get; set; }
        public string DividendsAct142017 { get; set; }
        public string OtherPayments { get; set; }
        public string Total { get; set; }
    }
}
