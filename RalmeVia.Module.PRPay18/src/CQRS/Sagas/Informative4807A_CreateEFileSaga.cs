/*
 * Request data for creating a 480.7A e-file: the company id, the resubmission flag, the batch id,
 * file and record type codes, and a document type.
 */
using RalmeVia.Module.PRPay18.Data.Entities;
using simplyCQRS.Saga;
namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
   public class Informative4807A_CreateEFileSaga : ISaga
    {        

        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }

        public string FileType { get; set; }

        public string RecordType { get; set; }

        public Data.Entities.Informatives.DocumentType DocumentType { get; set; }

    }
}
