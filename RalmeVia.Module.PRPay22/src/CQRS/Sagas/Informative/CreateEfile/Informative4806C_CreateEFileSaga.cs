/*
 * Saga message with only settable properties: company id, resubmit flag, batch id, file type,
 * record type, amendment reason and document type for a 4806C e-file request.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4806C_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public string AmendmentReason { get; set; }
        
        public DocumentType DocumentType { get; set; }
    }
}
