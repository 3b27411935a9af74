/*
 * Holds the parameters for building an informative e-file: company, resubmit flag, batch id, file
 * and record types, amendment reason, and the document type used to filter forms.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4807G_CreateEFileSaga : simplyCQRS.Saga.ISaga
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
