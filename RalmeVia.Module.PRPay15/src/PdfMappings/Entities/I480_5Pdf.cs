/*
 * Holds one informative-return summary for PDF output. It includes the agent identity and address,
 * the document count, the withheld and paid totals as decimals, the informative type, amendment
 * details and signature data.
 */
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay15.PdfMappings.Entities
{
    public class I480_5Pdf
    {
        public bool PrintWatermark { get; set; }
        public bool Amended { get; set; }
        /// <summary>
        /// AmendedDate is nullable but SignatureDate is not, so an unset SignatureDate holds
        /// DateTime's default value rather than null.
        /// </summary>
        public Nullable<DateTime> AmendedDate { get; set; }
        public string ConfirmationNumber { get; set; }
        public string EIN { get; set; }
        public int EntityTypeId { get; set; }
        public string Name { get; set; }
        public Address Address { get; set; }
        public int DocumentCount { get; set; }
        public decimal AmountWithheld { get; set; }
        public decimal TotalAmountPaid { get; set; }
        public InformativeType InformativeType { get; set; }
        public DateTime SignatureDate { get; set; }
        public string SignatureTitle { get; set; }
    }
}
