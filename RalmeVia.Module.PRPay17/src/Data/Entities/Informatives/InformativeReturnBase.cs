/*
 * Holds the fields that every Informative480x class shown inherits: company, contractor and
 * payment links, form type, serial numbers, e-file confirmation, amendment state and batch. Each
 * subclass adds only its own form data.
 */
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Data.Entities.Informatives
{
    public class InformativeReturnBase : RavenEntity
    {
        public string CompanyId { get; set; }
        public string ContractorId { get; set; }
        public string PaymentId { get; set; }
        public Contractor Contractor { get; set; }
        public InformativeType InformativeType { get; set; }
        public long SerialNumber { get; set; }
        public long OriginalSerialNumber { get; set; }
        /// <summary>
        /// Starts as an empty string, while the other string fields start null.
        /// </summary>
        public string EFileConfirmationNumber { get; set; } = string.Empty;
        public DocumentType DocumentType { get; set; }
        public bool ManuallyDeleted { get; set; }
        public bool Amended { get; set; }
        public string AmendmentReason { get; set; }
        public DateTime? AmendedDate { get; set; }
        public string BatchId { get; set; }
    }
}
