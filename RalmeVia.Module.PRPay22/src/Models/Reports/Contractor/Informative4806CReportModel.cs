/*
 * Per-payee report row made of identity strings, then decimal amounts that mostly come in pairs: a
 * base property and a second one with the same name plus a Wh suffix. All amounts default to zero,
 * so an unset pair reads as 0 and 0 rather than as missing. No totals are computed here; any
 * summing is left to the code that reads the row.
 */
namespace RalmeVia.Module.PRPay22.Models.Reports.Contractor
{

    public class Informative4806CReportModel
    {

        public string Id { get; set; }

        public string SocialSecurity { get; set; }

        public string Name { get; set; }

        public string SerialNumber { get; set; }

        public string OriginalSerialNumber { get; set; }

        public string ConfirmationNumber { get; set; }

        public string DocumentType { get; set; }

        #region Tributable

        public decimal SalariesWagesCompensations { get; set; }
        public decimal SalariesWagesCompensationsWh { get; set; }

        public decimal ServicesRenderedIndependentContractors { get; set; }
        public decimal ServicesRenderedIndependentContractorsWh { get; set; }

        public decimal CompensationPaidByIntlAsscFedSportTeam { get; set; }
        public decimal CompensationPaidByIntlAsscFedSportTeamWh { get; set; }

        public decimal SaleOfProperty { get; set; }
        public decimal SaleOfPropertyWh { get; set; }

        public decimal Dividends { get; set; }
        public decimal DividendsWh { get; set; }

        /// <summary>
        /// Dividends, Dividends10 and Dividends15 are separate pairs, so the same payee can carry
        /// amounts in each at once.
        /// </summary>
        public decimal Dividends10 { get; set; }
        public decimal Dividends10Wh { get; set; }

        public decimal Dividends15 { get; set; }
        public decimal Dividends15Wh { get; set; }

        public decimal Royalties { get; set; }
        public decimal RoyaltiesWh { get; set; }

        public decimal RoyaltiesGreater10Pct { get; set; }
        public decimal RoyaltiesGreater10PctWh { get; set; }

        public decimal Interest { get; set; }
        public decimal InterestWh { get; set; }

        public decimal Rents { get; set; }
        public decimal RentsWh { get; set; }

        public decimal PublicShows { get; set; }
        public decimal PublicShowsWh
        {
            get; 
            set;
        }

        public decimal Others { get; set; }
        public decimal OthersWh { get; set; }

        /// <summary>
        /// Unlike most of the taxable fields above, this one and the next have no Wh counterpart.
        /// </summary>
        public decimal PaymentsForServicesRenderedOutsideOfPuertoRico { get; set; }

        public decimal OtherPaymentsNotSubjectWithholding { get; set; }

        #endregion

        #region Not taxable

        /// <summary>
        /// Marked Obsolete without the error flag, so code that references it still compiles, with
        /// a warning; the property can still be read and set.
        /// </summary>
        [System.Obsolete("This property is obsolete for this version.")]
        public decimal PartnershipsDistributions { get; set; }
        [System.Obsolete("This property is obsolete for this version.")]
        public decimal PartnershipsDistributionsWh { get; set; }
        /// <summary>
        /// The only member of this region not marked Obsolete, and it has no Wh counterpart.
        /// </summary>
        public decimal ProfesionalAndAdvisorAct48 { get; set; }

        #endregion
    }
}
