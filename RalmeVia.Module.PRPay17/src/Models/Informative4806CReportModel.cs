/*
 * Flat row for one 4806C informative document: identifiers, serial and confirmation numbers, payee
 * name and social security, then decimal amounts for each income kind. Each amount is followed
 * directly by its withheld amount in a matching Wh property.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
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

        public decimal SalariesWagesCompensations { get; set; }

        public decimal SalariesWagesCompensationsWh { get; set; }

        public decimal ServicesRenderedIndependentContractors { get; set; }

        public decimal ServicesRenderedIndependentContractorsWh { get; set; }

        public decimal CompensationPaidByIntlAsscFedSportTeam { get; set; }

        public decimal CompensationPaidByIntlAsscFedSportTeamWh { get; set; }

        public decimal SaleOfProperty { get; set; }

        public decimal SaleOfPropertyWh { get; set; }

        /// <summary>
        /// Dividends appear as a general amount and two numbered variants, each with its own
        /// withheld field; nothing here sums them.
        /// </summary>
        public decimal Dividends { get; set; }

        public decimal DividendsWh { get; set; }

        public decimal Dividends10 { get; set; }

        public decimal Dividends10Wh { get; set; }

        public decimal Dividends15 { get; set; }

        public decimal Dividends15Wh { get; set; }

        public decimal Royalties { get; set; }

        public decimal RoyaltiesWh { get; set; }

        /// <summary>
        /// Kept separate from Royalties; both pairs are independent decimals.
        /// </summary>
        public decimal RoyaltiesGreater10Pct { get; set; }

        public decimal RoyaltiesGreater10PctWh { get; set; }

        public decimal Interest { get; set; }

        public decimal InterestWh { get; set; }

        public decimal Rents { get; set; }

        public decimal RentsWh { get; set; }

        public decimal PublicShows { get; set; }

        public decimal PublicShowsWh { get; set; }

        public decimal Others { get; set; }

        public decimal OthersWh { get; set; }

        /// <summary>
        /// Both partnership fields are marked Obsolete with false as the error flag, so existing
        /// uses still build, with a warning.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public decimal PartnershipsDistributions { get; set; }

        /// <summary>
        /// Withheld partner of the obsolete amount above.
        /// </summary>
        [Obsolete("This property is obsolete for this version.", false)]
        public decimal PartnershipsDistributionsWh { get; set; }
    }
}
