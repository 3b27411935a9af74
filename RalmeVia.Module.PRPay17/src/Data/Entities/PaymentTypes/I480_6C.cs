/*
 * Holds form-specific amounts as a plain object: paid amounts per category, withheld amounts,
 * year-to-date and partial totals, and dividend and royalty percentages. The paid categories use
 * the same names as I480_30Part1, but here each is a single decimal rather than a TypeOfIncome.
 */
using System;

namespace RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes
{
    public class I480_6C
    {
        /// <summary>
        /// Both amount objects are created so neither is null on a new instance.
        /// </summary>
        public I480_6C()
        {
            AmountPaid = new I480_6CAmountPaid();
            AmountWithheld = new I480_6CAmountWithheld();
        }

        public I480_6CAmountPaid AmountPaid { get; set; }
        public I480_6CAmountWithheld AmountWithheld { get; set; }
        /// <summary>
        /// The YTD and SubYTD totals are set independently; no member links them.
        /// </summary>
        public decimal YTDPaidTotal { get; set; }
        public decimal SubYTDPaidTotal { get; set; }
        public decimal YTDServicesTotal { get; set; }
        public decimal SubYTDServicesTotal { get; set; }
        public decimal DividendsPercent { get; set; }
        public decimal RoyaltiesPercent { get; set; }
    }

    public class I480_6CAmountPaid
    {
        public decimal SalariesWagesCompensations { get; set; }
        public decimal ServicesRenderedIndependentContractors { get; set; }
        public decimal CompensationPaidByIntlAsscFedSportTeam { get; set; }
        public decimal SaleOfProperty { get; set; }
        public decimal Dividends10 { get; set; }
        public decimal Dividends15 { get; set; }
        public decimal Dividends { get; set; }
        public decimal Royalties { get; set; }
        public decimal RoyaltiesGreater10Pct { get; set; }
        public decimal Interest { get; set; }
        public decimal Rents { get; set; }
        public decimal PublicShows { get; set; }
        [Obsolete("This property is obsolete for this version.", false)]
        public decimal PartnershipsDistributions { get; set; }
        public decimal Others { get; set; }
        /// <summary>
        /// Total is stored, not computed from the fields above.
        /// </summary>
        public decimal Total { get; set; }
    }
}
