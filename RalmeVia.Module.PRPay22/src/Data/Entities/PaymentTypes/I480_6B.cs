/*
 * Holds paid and withheld amounts for I480_6B in two classes with the same ten decimal fields, so
 * every paid category has a withheld category of the same name. The outer class adds subtotal and
 * year-to-date totals, a dividends percentage and a CapitalAsset flag. The constructor creates
 * both amount objects, so AmountPaid and AmountWithheld are not null on a new instance.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_6B
    {
        public I480_6B()
        {
            AmountPaid = new I480_6BAmountPaid();
            AmountWithheld = new I480_6BAmountWithheld();
        }

        public I480_6BAmountPaid AmountPaid { get; set; }
        public I480_6BAmountWithheld AmountWithheld { get; set; }
        /// <summary>
        /// Unlike I480_6AB, I480_6C and I480_6SP, this class has no SubYTD or YTD services total,
        /// only paid and withheld totals.
        /// </summary>
        public decimal SubYTDPaidTotal { get; set; }
        public decimal SubYTDWithheldTotal { get; set; }
        public decimal YTDWithheldTotal { get; set; }
        public decimal YTDPaidTotal { get; set; }
        public decimal DividendsPercent { get; set; }
        public bool CapitalAsset { get; set; }
    }

    public class I480_6BAmountPaid
    {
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
        /// Each Total is a stored value that callers must keep equal to the sum they intend,
        /// because nothing here adds the fields.
        /// </summary>
        public decimal Total { get; set; }
    }

    public class I480_6BAmountWithheld
    {
        public decimal PaymentsJudicial { get; set; }
        public decimal DividendsWithhold15 { get; set; }
        public decimal DividendsSubjectPreferentialRateSpecialAct { get; set; }
        public decimal CompensationPaidSport { get; set; }
        public decimal InterestSection04 { get; set; }
        public decimal InterestSection05B { get; set; }
        public decimal DividendsIndustrial { get; set; }
        public decimal DividendsAct142017 { get; set; }
        public decimal OtherPayments { get; set; }
        public decimal Total { get; set; }
    }
}
