/*
 * Holds form-specific amounts as a plain object rather than a RavenEntity: paid and withheld
 * amounts by category, year-to-date and partial totals, a dividend percentage, and individual and
 * corporation expenses. Only the constructor runs code, creating both amount objects; every total
 * is a stored value that nothing here computes.
 */
using System;

namespace RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes
{
    public class I480_6AB
    {
        /// <summary>
        /// Both amount objects are created so a new instance never has them null.
        /// </summary>
        public I480_6AB()
        {
            AmountPaid = new I480_6ABAmountPaid();
            AmountWithheld = new I480_6ABAmountWithheld();
        }

        public I480_6ABAmountPaid AmountPaid { get; set; }
        public I480_6ABAmountWithheld AmountWithheld { get; set; }
        /// <summary>
        /// The SubYTD and YTD totals are separate stored values; nothing here derives one from the
        /// other or from the amount objects.
        /// </summary>
        public decimal SubYTDServicesTotal { get; set; }
        public decimal SubYTDPaidTotal { get; set; }
        public decimal YTDServicesTotal { get; set; }
        public decimal YTDPaidTotal { get; set; }
        public decimal DividendsPercent { get; set; }
        public decimal IndividualExpenses { get; set; }
        public decimal CorporationExpenses { get; set; }
    }

    public class I480_6ABAmountPaid
    {
        public decimal PaymentsIndividual { get; set; }
        public decimal PaymentsCorporation { get; set; }
        public decimal PaymentsJudicial { get; set; }
        public decimal Commissions { get; set; }
        public decimal Rents { get; set; }
        public decimal DividendsNoWithholding { get; set; }
        public decimal DividendsWithhold10 { get; set; }
        public decimal DividendsWithhold15 { get; set; }
        public decimal DividendsIndustrial { get; set; }
        public decimal CapitalGainDistributions { get; set; }
        [Obsolete("This property is obsolete for this version.", false)]
        public decimal InterestNoWithholding { get; set; }
        public decimal InterestSection04 { get; set; }
        public decimal InterestSection05B { get; set; }
        public decimal CompensationPaidSport { get; set; }
        public decimal DebtDischarge { get; set; }
        public decimal DividendsAct142017 { get; set; }
        public decimal OtherPayments { get; set; }
        public decimal GrossProceeds { get; set; }
        /// <summary>
        /// Total is stored, not the sum of the fields above; it holds whatever was last assigned.
        /// </summary>
        public decimal Total { get; set; }
    }

    /// <summary>
    /// Tracks a subset of the paid categories: Commissions, Rents, DividendsNoWithholding,
    /// CapitalGainDistributions, InterestNoWithholding, DebtDischarge and GrossProceeds have no
    /// withheld counterpart.
    /// </summary>
    public class I480_6ABAmountWithheld
    {
        public decimal PaymentsIndividual { get; set; }
        public decimal PaymentsCorporation { get; set; }
        public decimal PaymentsJudicial { get; set; }
        public decimal DividendsWithhold10 { get; set; }
        public decimal DividendsWithhold15 { get; set; }
        public decimal DividendsIndustrial { get; set; }
        public decimal InterestSection04 { get; set; }
        public decimal InterestSection05B { get; set; }
        public decimal CompensationPaidSport { get; set; }
        public decimal DividendsAct142017 { get; set; }
        public decimal OtherPayments { get; set; }
        public decimal Total { get; set; }
    }
}
