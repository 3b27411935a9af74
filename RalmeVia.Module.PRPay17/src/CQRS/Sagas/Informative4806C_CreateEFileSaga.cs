/*
 * Holds the state for an ISaga run as plain settable properties, with no logic: company, resubmit
 * flag, batch, file type, record type and document type.
 */
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class Informative4806C_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public DocumentType DocumentType { get; set; }
    }
}
