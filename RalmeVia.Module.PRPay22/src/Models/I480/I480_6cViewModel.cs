/*
 * Holds the 480.6C return: two parallel category breakdowns, one of amounts paid and one of
 * amounts withheld, plus top-level year-to-date totals and percentage fields. The constructor
 * creates both breakdowns, so AmountPaid and AmountWithheld are never null on a new instance. All
 * amounts are strings, and nothing here derives any Total or YTD value from the categories.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6CViewModel
    {
        /// <summary>
        /// Creating both breakdowns up front lets callers set, for example, AmountPaid.Rents with
        /// no null check.
        /// </summary>
        public I480_6CViewModel()
        {
            AmountPaid = new I480_6CAmountPaidViewModel();
            AmountWithheld = new I480_6CAmountWithheldViewModel();
        }

        public I480_6CAmountPaidViewModel AmountPaid { get; set; }

        public I480_6CAmountWithheldViewModel AmountWithheld { get; set; }
        /// <summary>
        /// This category appears here and in the withheld breakdown, but not in the paid breakdown.
        /// </summary>
        public string ProfesionalAndAdvisorAct48 { get; set; }

        /// <summary>
        /// The YTD and Sub YTD figures are separate strings. No relation between a subtotal and its
        /// total is enforced.
        /// </summary>
        public string YTDPaidTotal { get; set; }

        public string SubYTDPaidTotal { get; set; }

        public string YTDServicesTotal { get; set; }

        public string SubYTDServicesTotal { get; set; }

        public string YTDWithheldTotal { get; set; }

        /// <summary>
        /// Stored as text with no range check, so the format, whether "10" or "0.10", is up to the
        /// caller.
        /// </summary>
        public string DividendsPercent { get; set; }

        public string RoyaltiesPercent { get; set; }
    }

    /// <summary>
    /// Shares the first fourteen categories with the withheld class. It also carries two categories
    /// the withheld class lacks: services rendered outside Puerto Rico and other payments not
    /// subject to withholding.
    /// </summary>
    public class I480_6CAmountPaidViewModel
    {
        public string SalariesWagesCompensations { get; set; }
        public string ServicesRenderedIndependentContractors { get; set; }
        public string CompensationPaidByIntlAsscFedSportTeam { get; set; }
        public string SaleOfProperty { get; set; }
        public string Dividends { get; set; }
        public string Dividends10 { get; set; }
        public string Dividends15 { get; set; }
        public string Royalties { get; set; }

        public string RoyaltiesGreater10Pct { get; set; }

        public string Interest { get; set; }
        public string Rents { get; set; }
        public string PublicShows { get; set; }

        /// <summary>
        /// Only a compiler warning at use sites; the property remains part of the serialized shape.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public string PartnershipsDistributions { get; set; }
        public string Others { get; set; }
        public string PaymentsForServicesRenderedOutsideOfPuertoRico { get; set; }
        public string OtherPaymentsNotSubjectWithholding { get; set; }
        public string Total { get; set; }
    }
    /// <summary>
    /// Matches the paid categories, except that it adds ProfesionalAndAdvisorAct48 and drops the
    /// two paid-only categories.
    /// </summary>
    public class I480_6CAmountWithheldViewModel
    {
        public string SalariesWagesCompensations { get; set; }
        public string ServicesRenderedIndependentContractors { get; set; }
        public string CompensationPaidByIntlAsscFedSportTeam { get; set; }
        public string SaleOfProperty { get; set; }
        public string Dividends { get; set; }
        public string Dividends10 { get; set; }
        public string Dividends15 { get; set; }
        public string Royalties { get; set; }

        public string RoyaltiesGreater10Pct { get; set; }

        public string Interest { get; set; }
        public string Rents { get; set; }
        public string PublicShows { get; set; }

        [Obsolete("This property is obsolete for this version.")]
        public string PartnershipsDistributions { get; set; }
        public string Others { get; set; }
        public string ProfesionalAndAdvisorAct48 { get; set; }
        public string Total { get; set; }
    }
}
