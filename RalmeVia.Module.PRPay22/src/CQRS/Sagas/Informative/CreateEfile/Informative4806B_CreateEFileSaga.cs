/*
 * A saga message for creating a 4806B e-file. It carries the company, resubmit flag, batch, file
 * and record types, amendment reason and document type.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    
    public class Informative4806B_CreateEFileSaga : ISaga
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
