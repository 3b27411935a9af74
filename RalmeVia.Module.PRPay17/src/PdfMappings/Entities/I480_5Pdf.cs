/*
 * Holds the header and summary totals for one informative return as plain properties. Unlike the
 * per-payee classes here, its amounts are decimals, so formatting is left to whoever maps it.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    /// <summary>
    /// Class that wraps the data necessary to print the pdf.
    /// </summary>
    public class I480_5Pdf
    {
        public bool PrintWatermark { get; set; }
        public bool Amended { get; set; }
        public DateTime? AmendedDate { get; set; }
        /// <summary>
        /// I480_5 Confirmation Number
        /// </summary>
        public string ConfirmationNumber { get; set; }
        public string EIN { get; set; }
        public int EntityTypeId { get; set; }
        public string Name { get; set; }
        public Address Address { get; set; }
        public int DocumentCount { get; set; }
        public decimal AmountWithheld { get; set; }
        public decimal TotalAmountPaid { get; set; }
        public InformativeType InformativeType { get; set; }
        /// <summary>
        /// SignatureDate is not nullable, unlike AmendedDate, so an unassigned value is
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime SignatureDate { get; set; }
        public string SignatureTitle { get; set; }
    }
}
