/*
 * Holds one payee's statement as plain auto-properties: withholding agent and payee identity,
 * amended or deleted status, and one string per income line. The amounts are strings, so they are
 * stored exactly as the caller formatted them, and nothing here sums or checks them.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    /// <summary>
    /// Class that wraps the data necessary to print the pdf.
    /// </summary>
    public class I480_6APdf
    {
        public bool PrintWatermark { get; set; }
        public bool Amended { get; set; }
        public bool Deleted { get; set; }
        /// <summary>
        /// AmendedDate is nullable and independent of the Amended flag, and nothing here ties one
        /// to the other, so the filling code must keep them consistent.
        /// </summary>
        public DateTime? AmendedDate { get; set; }
        /// <summary>
        /// I480_6A Confirmation Number
        /// </summary>
        public string ConfirmationNumber { get; set; }
        /// <summary>
        /// I480_6A Withholding Agent EIN
        /// </summary>
        public string WithholdingAgentEin { get; set; }
        public string WithholdingAgentName { get; set; }
        public Address WithholdingAgentAddress { get; set; }
        /// <summary>
        /// I480_6A Payee SSN
        /// </summary>
        public string PayeeSSN { get; set; }
        /// <summary>
        /// I480_6A Payee Name
        /// </summary>
        public string PayeeName { get; set; }
        public Address PayeeAddress { get; set; }
        /// <summary>
        /// I480_6A Payee Bank Account No
        /// </summary>
        public string PayeeBankAccountNo { get; set; }
        public string PmtsSvrsRendByIndividuals { get; set; }
        public string PmtsSvrsRendByCorporationsAndPartnerships { get; set; }
        public string CommissionsAndFees { get; set; }
        public string Rents { get; set; }
        public string InterestSection04 { get; set; }
        public string InterestSection05B { get; set; }

        /// <summary>
        /// Being marked obsolete only makes each use raise a build warning; the property still
        /// exists and can still be set and read.
        /// </summary>
        [Obsolete("This property is obsolete for this version.")]
        public string InterestExceptEducationAndIRA { get; set; }

        public string Dividends { get; set; }

        [Obsolete("This property is obsolete for this version.")]
        public string PartnershipsDistributions { get; set; }

        public string OtherPayments { get; set; }
        public string GrossProceeds { get; set; }
        public string DebtDischarge { get; set; }
        /// <summary>
        /// ControlNumberOriginal sits beside ControlNumber, and the class does not require either
        /// to be set when Amended is true.
        /// </summary>
        public string ControlNumber { get; set; }
        public string ControlNumberOriginal { get; set; }
        public string AmendedReason { get; set; }
        public string CapitalGainDistributions { get; set; }
        public string PayeeEmail { get; set; }
        public string ExemptCode { get; set; }
    }
}
