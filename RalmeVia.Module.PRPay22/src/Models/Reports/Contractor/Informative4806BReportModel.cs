/*
 * Holds one row for the 4806B informative report: payee and document identifiers, an amount paid
 * for each category, and a matching Withheld amount for most of those categories. Nothing here
 * computes either side; both are stored as assigned.
 */
namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{
    public class Informative4806BReportModel
    {
        public string Id { get; set; }
        public string SocialSecurity { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public string OriginalSerialNumber { get; set; }
        public string ConfirmationNumber { get; set; }
        public string DocumentType { get; set; }
        /// <summary>
        /// A decimal with no scale enforced here, so whether 15 or 0.15 means fifteen percent is
        /// decided by the code that sets and prints it.
        /// </summary>
        public decimal DividendsPercent { get; set; }
        public decimal PaymentsJudicial { get; set; }
        public decimal DividendsWithhold15 { get; set; }
        public decimal DividendsSubjectPreferentialRateSpecialAct { get; set; }
        public decimal CompensationPaidSport { get; set; }
        public decimal InterestSection04 { get; set; }
        public decimal InterestSection05B { get; set; }
        public decimal DividendsIndustrial { get; set; }
        public decimal DividendsAct142017 { get; set; }
        public decimal OtherPayments { get; set; }
        /// <summary>
        /// The Withheld amounts start here, and each pairs by name with a paid amount above, e.g.
        /// WithheldInterestSection04 with InterestSection04. That gives nine pairs;
        /// DividendsPercent has no Withheld counterpart.
        /// </summary>
        public decimal WithheldPaymentsJudicial { get; set; }
        public decimal WithheldDividendsWithhold15 { get; set; }
        public decimal WithheldDividendsSubjectPreferentialRateSpecialAct { get; set; }
        public decimal WithheldCompensationPaidSport { get; set; }
        public decimal WithheldInterestSection04 { get; set; }
        public decimal WithheldInterestSection05B { get; set; }
        public decimal WithheldDividendsIndustrial { get; set; }
        public decimal WithheldDividendsAct142017 { get; set; }
        public decimal WithheldOtherPayments { get; set; }
    }
}
