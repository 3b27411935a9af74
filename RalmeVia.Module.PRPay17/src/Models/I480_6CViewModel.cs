using System;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// Model to view/save in server the information of I480.6C - 2015
    /// </summary>
    public class I480_6CViewModel
    {
        /// <summary>
        /// Both amount groups are created up front so that binding never meets null.
        /// </summary>
        public I480_6CViewModel()
        {
            AmountPaid = new I480_6CAmountPaidViewModel();
            AmountWithheld = new I480_6CAmountWithheldViewModel();
        }

        /// <summary>
        /// View model for Amount Paid field
        /// </summary>
        public I480_6CAmountPaidViewModel AmountPaid { get; set; }

        /// <summary>
        /// View model for Amount Withheld field
        /// </summary>
        public I480_6CAmountWithheldViewModel AmountWithheld { get; set; }

        public string YTDPaidTotal { get; set; }

        public string SubYTDPaidTotal { get; set; }

        public string YTDServicesTotal { get; set; }

        public string SubYTDServicesTotal { get; set; }

        /// <summary>
        /// The percentages are kept as text and are not checked against the royalty and dividend
        /// fields.
        /// </summary>
        public string DividendsPercent { get; set; }
        public string RoyaltiesPercent { get; set; }
    }

    

    /// <summary>
    /// Model view for 480.6C Amount Paid field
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

        //(3289-2)
        public string Royalties { get; set; }

        /// <summary>
        /// Reported apart from Royalties.
        /// </summary>
        public string RoyaltiesGreater10Pct { get; set; }

        public string Interest { get; set; }

        public string Rents { get; set; }

        public string PublicShows { get; set; }

        /// <summary>
        /// Distribution and Partnership
        /// This property is obsolete
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public string PartnershipsDistributions { get; set; }

        public string Others { get; set; }

        /// <summary>
        /// Stored as text; nothing here adds it up.
        /// </summary>
        public string Total { get; set; }
    }

    /// <summary>
    /// Model view for 480.6C Amount Withheld field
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

        //(3286-2)
        public string Royalties { get; set; }

        public string RoyaltiesGreater10Pct { get; set; }

        public string Interest { get; set; }

        public string Rents { get; set; }

        public string PublicShows { get; set; }

        /// <summary>
        /// Distribution and Partnership
        /// This property is obsolete
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public string PartnershipsDistributions { get; set; }

        public string Others { get; set; }

        /// <summary>
        /// Stored total; it is not derived in this model.
        /// </summary>
        public string Total { get; set; }
    }
}
