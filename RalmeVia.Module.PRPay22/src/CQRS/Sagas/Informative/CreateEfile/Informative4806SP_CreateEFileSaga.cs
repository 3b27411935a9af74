/*
 * Carries the inputs for creating a 480.6SP e-file: the company, a resubmission flag, a batch id,
 * original or amended file type, record type, amendment reason and document type.
 */
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4806SP_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }

        public bool Resubmit { get; set; }

        public string BatchId { get; set; }

        public string FileType { get; set; } // O -> Original, A, Amended

        public string RecordType { get; set; }

        public string AmendmentReason { get; set; }

        public DocumentType DocumentType { get; set; }
    }
}
