using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using System;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Model for the PDF on the PRPay22 module
    /// </summary>
    public class I480_5Pdf
    {
        /// <summary>
        /// Controls whether the sample watermark is printed on this return.
        /// </summary>
        public bool PrintWatermark { get; set; }

        public bool Amended { get; set; }

        /// <summary>
        /// Nullable, so a return that is not amended can leave this unset.
        /// </summary>
        public DateTime? AmendedDate { get; set; }

        public string ConfirmationNumber { get; set; }

        public string EIN { get; set; }

        /// <summary>
        /// A numeric id for the entity type; its meaning is not defined in this class.
        /// </summary>
        public int EntityTypeId { get; set; }

        public string Name { get; set; }

        public Address Address { get; set; }

        public int DocumentCount { get; set; }

        /// <summary>
        /// Unlike the informative-return models, these amounts are held as decimals rather than
        /// text.
        /// </summary>
        public decimal AmountWithheld { get; set; }
        
        public decimal TotalAmountPaid { get; set; }

        public decimal PenaltyWithheld { get; set; }

        public InformativeType InformativeType { get; set; }

        /// <summary>
        /// Date the documento was signed.
        /// </summary>
        public DateTime SignatureDate { get; set; }

        /// <summary>
        /// Title of the person who signs the document.
        /// </summary>
        public string SignatureTitle { get; set; }
    }
}
