/*
 * Settings an e-file creation saga is sent with: company id, resubmit flag, batch id, file type,
 * record type and document type.
 */
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay15.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class Informative4806A_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public DocumentType DocumentType { get; set; }
    }
}
