/*
 * Holds a saga's inputs: the company id, a resubmit flag, a batch id, and the file type, record
 * type and document type values.
 */
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class Informative4807C_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }

        public bool Resubmit { get; set; }

        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public DocumentType DocumentType { get; set; }
    }
}
