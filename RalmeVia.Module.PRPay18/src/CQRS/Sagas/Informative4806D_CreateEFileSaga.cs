/*
 * Carries the request for a 480.6D e-file: the company id, the resubmission flag, the batch id
 * stamped on included forms, file and record type codes, and the document type used to filter
 * forms.
 */
using RalmeVia.Module.PRPay18.Data.Entities;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
   public class Informative4806D_CreateEFileSaga : ISaga
    {        

        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }

        public string FileType { get; set; }

        public string RecordType { get; set; }

        public Data.Entities.Informatives.DocumentType DocumentType { get; set; }

    }
}
