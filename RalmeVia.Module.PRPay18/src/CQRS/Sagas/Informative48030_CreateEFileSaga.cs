/*
 * A plain ISaga message with no behavior of its own. It carries a company id, a resubmit flag,
 * batch, file and record types, and a DocumentType for whichever saga handler receives it.
 */
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    public class Informative48030_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }

        public bool Resubmit { get; set; }

        public string BatchId { get; set; }

        public string FileType { get; set; }

        public string RecordType { get; set; }

        public DocumentType DocumentType { get; set; }
    }
}
