/*
 * Carries the inputs for building a 480.7G e-file: the company id, resubmit flag, batch id, file
 * type, record type, amendment reason and document type.
 */
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay21.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay21.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4807G_CreateEFileSaga : ISaga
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
