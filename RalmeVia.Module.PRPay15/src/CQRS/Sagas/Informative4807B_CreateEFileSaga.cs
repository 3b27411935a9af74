/*
 * Carries a 480.7B e-file request: company id, resubmit flag, batch id, file and record type
 * codes, and the document type to filter forms by.
 */
using RalmeVia.Module.PRPay15.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas {
    public class Informative4807B_CreateEFileSaga : ISaga {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public DocumentType DocumentType { get; set; }
    }
}
