/*
 * Plain ISaga message carrying a company id, resubmit flag, batch id, file and record types,
 * amendment reason and document type.
 */
using RalmeVia.Module.PRPay19.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay19.CQRS.Sagas
{
    public class Informative4807E_CreateEFileSaga : ISaga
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
