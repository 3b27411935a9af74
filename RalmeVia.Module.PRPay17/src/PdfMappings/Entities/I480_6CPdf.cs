/*
 * Holds one payee's statement as plain auto-properties: paid and withheld amounts per income line,
 * column totals, year-to-date figures and amendment status. Both column totals and the
 * year-to-date figures are stored strings, not computed from the lines. Whatever fills the class
 * supplies them, and nothing here checks that they agree with the individual lines.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    /// <summary>
    /// Class that wraps the data necessary to print the pdf.
    /// </summary>
    public class I480_6CPdf
    {
        public bool PrintWatermark { get; set; }
        public bool Amended { get; set; }
        public bool Deleted { get; set; }
        public DateTime? AmendedDate { get; set; }
        public string ConfirmationNumber { get; set; }
        public string WithholdingAgentEin { get; set; }
        public string WithholdingAgentName { get; set; }
        public Address WithholdingAgentAddress { get; set; }
        public string PayeeSSN { get; set; }
        public string PayeeName { get; set; }
        public Address PayeeAddress { get; set; }
        public string PayeeBankAccountNo { get; set; }
        /// <summary>
        /// DividendsPercent and RoyaltiesPercent are strings like the amounts, so any percent sign
        /// or decimal places come from the caller.
        /// </summary>
        public string DividendsPercent { get; set; }
        public string RoyaltiesPercent { get; set; }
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
        /// Obsolete only causes a build warning when used; this property and its withheld twin
        /// below can still carry a value.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public string PartnershipsDistributions { get; set; }

        public string Others { get; set; }
        public string Total { get; set; }
        /// <summary>
        /// The withheld block repeats the paid block's order, from SalariesWagesCompensations
        /// through Total, with a Withheld prefix on each name.
        /// </summary>
        public string WithheldSalariesWagesCompensations { get; set; }
        public string WithheldServicesRenderedIndependentContractors { get; set; }
        public string WithheldCompensationPaidByIntlAsscFedSportTeam { get; set; }
        public string WithheldSaleOfProperty { get; set; }
        public string WithheldDividends { get; set; }
        public string WithheldDividends10 { get; set; }
        public string WithheldDividends15 { get; set; }
        public string WithheldRoyalties { get; set; }
        public string WithheldRoyaltiesGreater10Pct { get; set; }
        public string WithheldInterest { get; set; }

        public string WithheldRents { get; set; }
        public string WithheldPublicShows { get; set; }

        [Obsolete("This property is obsolete for this version.")]
        public string WithheldPartnershipsDistributions { get; set; }

        public string WithheldOthers { get; set; }
        public string WithheldTotal { get; set; }
        /// <summary>
        /// The four year-to-date strings come in a paid pair and a services pair, each with a
        /// Sub-prefixed companion, and the class sets no relation between them.
        /// </summary>
        public string YTDPaidTotal { get; set; }
        public string SubYTDPaidTotal { get; set; }
        public string YTDServicesTotal { get; set; }
        public string SubYTDServicesTotal { get; set; }
        public string ControlNumber { get; set; }
        public string ControlNumberOriginal { get; set; }
        public string AmendedReason { get; set; }
        public string PayeeEmail { get; set; }
    }
}
