/*
 * Carries the inputs for creating an amended 480.6B.1 e-file: company, resubmission flag, batch
 * id, file type, record type and document type.
 */
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    public class Informative4806B1Amended_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public DocumentType DocumentType { get; set; }
    }
}
