/*
 * Holds the same seven request settings as the 480.6SP saga: company id, resubmit flag, batch id,
 * file type, record type, amendment reason and document type, to be passed in as an ISaga.
 */
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using simplyCQRS.Saga;
using simplyCQRS;

namespace RalmeVia.Module.PRPay26.CQRS.Sagas.Informative.CreateEfile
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
