/*
 * Holds paid and withheld amounts for I480_6C by income category, with year-to-date totals and
 * percentages for dividends and royalties. The two amount classes share most category names.
 * PaymentsForServicesRenderedOutsideOfPuertoRico and OtherPaymentsNotSubjectWithholding appear
 * only on the paid side, and ProfesionalAndAdvisorAct48 appears only on the withheld side. The
 * paid categories match the TypeOfIncome blocks of I480_30Part1 by name, apart from the obsolete
 * PartnershipsDistributions there. The constructor creates both amount objects.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_6C
    {
        public I480_6C()
        {
            AmountPaid = new I480_6CAmountPaid();
            AmountWithheld = new I480_6CAmountWithheld();
        }

        public I480_6CAmountPaid AmountPaid { get; set; }
        public I480_6CAmountWithheld AmountWithheld { get; set; }
        public decimal YTDPaidTotal { get; set; }
        public decimal SubYTDPaidTotal { get; set; }
        public decimal YTDServicesTotal { get; set; }
        public decimal YTDWithheldTotal { get; set; }
        public decimal SubYTDServicesTotal { get; set; }
        /// <summary>
        /// DividendsPercent and RoyaltiesPercent are plain decimals with no range check, so any
        /// value is accepted as set, including negatives or values above 100.
        /// </summary>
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
        public decimal Others { get; set; }
        public decimal PaymentsForServicesRenderedOutsideOfPuertoRico { get; set; }
        public decimal OtherPaymentsNotSubjectWithholding { get; set; }
        /// <summary>
        /// Stored, not computed. For example, Rents of 500 and Interest of 120 give a Total of 620
        /// only if the caller writes 620 here.
        /// </summary>
        public decimal Total { get; set; }
    }

    public class I480_6CAmountWithheld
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
        public decimal Others { get; set; }
        public decimal ProfesionalAndAdvisorAct48 { get; set; }
        /// <summary>
        /// The withheld Total is likewise stored and has no link in code to the paid Total or to
        /// YTDWithheldTotal.
        /// </summary>
        public decimal Total { get; set; }
    }
}
