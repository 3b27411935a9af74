/*
 * A plain ISaga message with no behavior. Informative4807C1_CreateEFileSagaHandler reads its
 * CompanyId, Resubmit and FileType to build the e-file bytes.
 */
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    public class Informative4807C1_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }

        public bool Resubmit { get; set; }

        public string BatchId { get; set; }

        public string FileType { get; set; }

        public string RecordType { get; set; }

        public DocumentType DocumentType { get; set; }
    }
}
