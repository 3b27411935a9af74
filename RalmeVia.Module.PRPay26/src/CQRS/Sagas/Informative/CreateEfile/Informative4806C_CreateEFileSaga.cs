/*
 * Holds the request data for a saga: company id, resubmit flag, batch id, file and record type
 * codes, an amendment reason and a document type.
 */
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay26.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4806C_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public string AmendmentReason { get; set; }
        public RalmeVia.Module.PRPay26.Data.Entities.Informatives.DocumentType DocumentType { get; set; }
    }
}
