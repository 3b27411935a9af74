/*
 * Plain data class with a company id, resubmit flag, batch id, file and record types, amendment
 * reason and document type; it implements no interface.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class Informative4807F_CreateEFile 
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
