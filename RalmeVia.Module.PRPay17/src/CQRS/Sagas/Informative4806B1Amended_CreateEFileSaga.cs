/*
 * Saga message carrying the company id, resubmit flag, batch id, file type, record type and
 * document type that a handler reads to build an e-file.
 */
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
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
