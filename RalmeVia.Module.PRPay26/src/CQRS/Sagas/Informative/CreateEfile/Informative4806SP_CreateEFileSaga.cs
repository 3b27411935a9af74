/*
 * Holds the settings for one 480.6SP e-file request: the handler loads the company by CompanyId,
 * filters forms by DocumentType, passes Resubmit, FileType and RecordType into records, and stamps
 * BatchId and AmendmentReason onto forms.
 */
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using simplyCQRS.Saga;
using simplyCQRS;

namespace RalmeVia.Module.PRPay26.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4806SP_CreateEFileSaga : ISaga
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
