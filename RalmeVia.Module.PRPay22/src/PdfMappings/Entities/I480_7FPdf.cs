/*
 * Holds the text, flags and enums for one I480_7F PDF: the withholding agent, the payee, seven
 * amount lines and the client and contractor details. Amounts are strings, so nothing here adds or
 * parses them. Flags such as Amended and Deleted, or FinancedPayment and Intermediary, are
 * separate booleans the class never checks against each other.
 */
#region

using System;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    public class I480_7FPdf
    {
        /// <summary>
        ///     Indicates if the watermark should be printed in the final pdf
        /// </summary>
        public bool PrintWatermark { get; set; }

        /// <summary>
        ///     Whether the amended section should show
        /// </summary>
        public bool Amended { get; set; }

        /// <summary>
        ///     Whether the deleted section should show (for deleting forms)
        /// </summary>
        public bool Deleted { get; set; }

        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }
        public string ControlNumber { get; set; }
        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }

        /// <summary>
        ///     Withholding Agent (Income to Contractors)
        /// </summary>
        public string WithholdingAgentEin { get; set; }

        public string WithholdingAgentName { get; set; }
        public Address WithholdingAgentAddress { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyEmail { get; set; }
        public string BankAccountNo { get; set; }
        public string PayeeSSN { get; set; }
        public string PayeeName { get; set; }
        public Address PayeeAddress { get; set; }
        public string PayeeEmail { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Line4 { get; set; }
        public string Line5 { get; set; }
        public string Line6 { get; set; }
        public string Line7 { get; set; }
        /// <summary>
        /// Companion flags for Line1 and Line2; each is set on its own and does not depend on
        /// whether the matching line has an amount.
        /// </summary>
        public bool Line1GroupPolicy { get; set; }
        public bool Line2GroupPolicy { get; set; }
        public bool FinancedPayment { get; set; }
        public bool Intermediary { get; set; }
        /// <summary>
        /// Both enums are nullable, so null means no choice was made; the first property shares its
        /// name with its enum type.
        /// </summary>
        public TypeOfClient? TypeOfClient { get; set; }
        public ContractorType? ContractorTypeId { get; set; }
        /// <summary>
        /// These identity and name fields sit beside PayeeSSN and PayeeName and are not filled from
        /// them here.
        /// </summary>
        public string SSN { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string SecondLastName { get; set; }
        public string CompanyName { get; set; }
    }
}
