/*
 * Carries the inputs that the 4807E e-file handler reads: company id, resubmit flag, the batch id
 * stamped on included forms, file type, record type, amendment reason and the document type used
 * to filter forms.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4807E_CreateEFileSaga : ISaga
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
