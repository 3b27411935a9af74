#region

using System;
using RalmeVia.Module.PRPay22.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Flat holder for one printable 480.7E copy. Line amounts are preformatted strings.
    /// </summary>
    public class I480_7EPdf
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
        /// <summary>
        /// ControlNumberOriginal holds the replaced number when Amended or Deleted is set.
        /// </summary>
        public string ControlNumberOriginal { get; set; }

        public string AmendedReason { get; set; }

        /// <summary>
        ///     Payer (Mutuals)
        /// </summary>
        public string WithholdingAgentEin { get; set; }

        /// <summary>
        /// Withholding agent block under the WithholdingAgentEin summary.
        /// </summary>
        public string WithholdingAgentName { get; set; }
        public Address WithholdingAgentAddress { get; set; }
        public string CompanyPhone { get; set; }
        public string CompanyEmail { get; set; }

        /// <summary>
        ///     Payee (Make Payments To)
        /// </summary>
        public string BankAccountNo { get; set; }

        /// <summary>
        /// The payee block is grouped with BankAccountNo, under the "Make Payments To" summary.
        /// </summary>
        public string PayeeSSN { get; set; }
        public string PayeeName { get; set; }
        public Address PayeeAddress { get; set; }

        /// <summary>
        ///     Payment Received
        /// </summary>
        public string Line1 { get; set; }

        /// <summary>
        /// Line1 to Line6 map one to one to the numbered boxes. The numbering must match the PDF
        /// template.
        /// </summary>
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Line4 { get; set; }
        public string Line5 { get; set; }
        public string Line6 { get; set; }
        public string PayeeEmail { get; set; }
    }
}
