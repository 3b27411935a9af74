/*
 * Carries the inputs for building a 480.6D e-file: company, batch, file type, record type,
 * document type, resubmit flag and amendment reason.
 */
using RalmeVia.Module.PRPay19.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay19.CQRS.Sagas
{
    public class Informative4806D_CreateEFileSaga : ISaga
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
