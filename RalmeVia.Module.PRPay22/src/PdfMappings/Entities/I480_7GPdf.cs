#region

using System;
using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Flat holder for one printable 480.7G copy.
    /// </summary>
    public class I480_7GPdf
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

        /// <summary>
        /// Withholding agent block under the WithholdingAgentEin summary.
        /// </summary>
        public string WithholdingAgentName { get; set; }
        public Address WithholdingAgentAddress { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyEmail { get; set; }
        public string BankAccountNo { get; set; }
        public string PayeeSSN { get; set; }
        public string PayeeName { get; set; }
        public Address PayeeAddress { get; set; }
        public string PayeeEmail { get; set; }
        /// <summary>
        /// Line1 and Line3 are checkboxes, while the other lines are preformatted strings.
        /// </summary>
        public bool Line1 { get; set; }
        public string Line2 { get; set; }
        /// <summary>
        /// Line2Other holds free text used alongside Line2.
        /// </summary>
        public string Line2Other { get; set; }
        public bool Line3 { get; set; }
        public string Line4 { get; set; }
        public string Line5 { get; set; }
        public string Line6 { get; set; }
        public string Line7 { get; set; }
    }
}
