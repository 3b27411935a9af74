/*
 * Holds one payee statement for PDF output. It includes the withholding agent and payee identities
 * and addresses, a bank account number, per-category payment amounts, and amendment data with
 * current and original control numbers.
 */
using RalmeVia.Module.PRPay15.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay15.PdfMappings.Entities
{
    public class I480_6APdf
    {
        public bool PrintWatermark { get; set; }
        public bool Amended { get; set; }
        public Nullable<DateTime> AmendedDate { get; set; }
        public string ConfirmationNumber { get; set; }
        public string WithholdingAgentEin { get; set; }
        public string WithholdingAgentName { get; set; }
        public Address WithholdingAgentAddress { get; set; }
        public string PayeeSSN { get; set; }
        public string PayeeName { get; set; }
        public Address PayeeAddress { get; set; }
        public string PayeeBankAccountNo { get; set; }
        /// <summary>
        /// Every payment category is a string, so amounts arrive here as text and no totals are
        /// computed in this class.
        /// </summary>
        public string PmtsSvrsRendByIndividuals { get; set; }
        public string PmtsSvrsRendByCorporationsAndPartnerships { get; set; }
        public string CommissionsAndFees { get; set; }
        public string Rents { get; set; }
        public string InterestExceptEducationAndIRA { get; set; }
        public string Dividends { get; set; }
        public string PartnershipsDistributions { get; set; }
        public string OtherPayments { get; set; }
        public string GrossProceeds { get; set; }
        public string DebtDischarge { get; set; }
        public string ControlNumber { get; set; }
        /// <summary>
        /// ControlNumberOriginal and AmendedReason sit beside ControlNumber for amended statements;
        /// nothing here requires them to be set when Amended is false.
        /// </summary>
        public string ControlNumberOriginal { get; set; }
        public string AmendedReason { get; set; }
    }
}
