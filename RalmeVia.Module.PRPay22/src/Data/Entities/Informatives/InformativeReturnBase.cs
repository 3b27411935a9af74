using Newtonsoft.Json;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Data.Entities.Informatives
{
    /// <summary>
    /// InformativeReturnBase.
    /// </summary>
    public class InformativeReturnBase : RavenEntity
    {
        /// <summary>
        /// PaymentId is a list because a single informative may cover several payments. The EFile
        /// number starts as empty text, not null.
        /// </summary>
        public string CompanyId { get; set; }
        public string ContractorId { get; set; }
        public List<string> PaymentId { get; set; } // The Informative could be by several payments
        public string EFileConfirmationNumber { get; set; } = string.Empty;
        /// <summary>
        /// Only client informatives carry the embedded Contractor. Other types leave it null and
        /// rely on ContractorId instead.
        /// </summary>
        public Contractor Contractor { get; set; } // Used for Client Informatives. DE 480.7G and 480.6G

        /// <summary>
        /// OriginalSerialNumber is kept apart from SerialNumber so an amended return can still
        /// point to the serial number it replaces.
        /// </summary>
        public InformativeType InformativeType { get; set; }
        public long SerialNumber { get; set; }
        public long OriginalSerialNumber { get; set; }
        public DocumentType DocumentType { get; set; }

        /// <summary>
        /// Deletion for Informatives.
        /// </summary>
        public bool ManuallyDeleted { get; set; }
        /// <summary>
        /// Value True, when the Informative has an Amend Version.
        /// </summary>
        public bool Amended { get; set; }
        /// <summary>
        /// Amendment Request Data Group.
        /// </summary>
        public string AmendedBy { get; set; }
        /// <summary>
        /// Amends points from the new version to the record it changes. Amended and AmendedBy mark
        /// the older record.
        /// </summary>
        public string Amends { get; set; }
        public string AmendmentReason { get; set; }
        public DateTime? AmendedDate { get; set; }
        /// <summary>
        /// This groups informatives that were processed together in one batch.
        /// </summary>
        public string BatchId { get; set; }
    }
}
