/*
 * Flat input for a PDF form. It carries the filer's EIN, name, entity type and address, a document
 * count, withheld, paid and penalty totals, the amendment state, an informative type and signature
 * details.
 */
using System;

using RalmeVia.Module.PRPay24.Data.Entities;
using RalmeVia.Module.PRPay24.Data.Enums;

namespace RalmeVia.Module.PRPay24.PdfMappings.Entities
{
    public class I480_5Pdf
    {
        public bool PrintWatermark { get; set; }

        public bool Amended { get; set; }

        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }

        public string EIN { get; set; }

        public int EntityTypeId { get; set; }

        public string Name { get; set; }

        public Address Address { get; set; }

        public int DocumentCount { get; set; }

        /// <summary>
        /// Unlike the I480_6A to I480_6D inputs, these amounts are decimals, so the code that maps
        /// them must format them.
        /// </summary>
        public decimal AmountWithheld { get; set; }

        public decimal TotalAmountPaid { get; set; }

        public decimal PenaltyWithheld { get; set; }

        public InformativeType InformativeType { get; set; }

        /// <summary>
        /// SignatureDate is not nullable, so when it is unset it holds DateTime.MinValue.
        /// </summary>
        public DateTime SignatureDate { get; set; }

        public string SignatureTitle { get; set; }
    }
}
