/*
 * Holds one payee's statement as plain auto-properties: withholding agent and payee identity,
 * amendment status, and for each income line a paid amount plus a matching Withheld-prefixed
 * amount. The paid and withheld amounts are separate properties, so adding an income line means
 * adding both members to keep them paired.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    /// <summary>
    /// Class that wraps the data necessary to print the pdf.
    /// </summary>
    public class I480_6BPdf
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
        /// DividendsPercent is a string, while the two expense fields that follow are decimals, the
        /// only numeric amounts in this class.
        /// </summary>
        public string DividendsPercent { get; set; }
        /// <summary>
        /// As decimals, IndividualExpenses and CorporationExpenses read 0 when unassigned, whereas
        /// the string amounts read null.
        /// </summary>
        public decimal IndividualExpenses { get; set; }
        public decimal CorporationExpenses { get; set; }
        public string PmtsSvrsRendByIndividuals { get; set; }
        public string PmtsSvrsRendByCorporationsAndPartnerships { get; set; }
        public string PmtsJudicialOrExtraJudicialIndemn { get; set; }
        public string Dividends5 { get; set; }
        public string Dividends15 { get; set; }
        public string CompensationPaidByIntlAsscFedSportTeam { get; set; }
        public string InterestUnderSection1023_04 { get; set; }
        public string InterestUnderSection1023_05b { get; set; }
        public string DividendsIndustrialDevelopIncome { get; set; }

        /// <summary>
        /// An obsolete property still compiles and holds a value; each use only raises a build
        /// warning, and its withheld counterpart below is marked the same way.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public string PartnershipsDistributions { get; set; }

        public string DividendsAct142017 { get; set; }
        public string OtherPayments { get; set; }

        /// <summary>
        /// Each Withheld member mirrors the paid member with the same suffix above, in the same
        /// order.
        /// </summary>
        public string WithheldPmtsSvrsRendByIndividuals { get; set; }
        public string WithheldPmtsSvrsRendByCorporationsAndPartnerships { get; set; }
        public string WithheldPmtsJudicialOrExtraJudicialIndemn { get; set; }
        public string WithheldDividends5 { get; set; }
        public string WithheldDividends15 { get; set; }
        public string WithheldCompensationPaidByIntlAsscFedSportTeam { get; set; }
        public string WithheldInterestUnderSection1023_04 { get; set; }
        public string WithheldInterestUnderSection1023_05b { get; set; }
        public string WithheldDividendsIndustrialDevelopIncome { get; set; }

        [Obsolete("This property is obsolete for this version.")]
        public string WithheldPartnershipsDistributions { get; set; }

        public string WithheldDividendsAct142017 { get; set; }
        public string WithheldOtherPayments { get; set; }
        public string ControlNumber { get; set; }
        public string ControlNumberOriginal { get; set; }
        public string AmendedReason { get; set; }
        /// <summary>
        /// WaiverNumber appears only in this statement class among the ones here.
        /// </summary>
        public string WaiverNumber { get; set; }
        public string PayeeEmail { get; set; }
    }
}
