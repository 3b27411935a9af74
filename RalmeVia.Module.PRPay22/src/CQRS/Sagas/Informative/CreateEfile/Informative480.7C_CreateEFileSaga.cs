/*
 * Carries one e-file request: company id, resubmit flag, batch id, file and record types,
 * amendment reason and document type; it holds no logic of its own.
 */
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4807C_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public string AmendmentReason { get; set; }
        public Data.Entities.Informatives.DocumentType DocumentType { get; set; }
    }
}
