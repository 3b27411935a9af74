/*
 * Carries the request for building an informative 4806A e-file: which company, whether it is a
 * resubmission, and the batch, file type, record type and document type to use.
 */
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;

using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class Informative4806A_CreateEFileSaga : ISaga
    {
        #region properties
        public string CompanyId { get; set; }
        
        public bool Resubmit { get; set; }
        
        public string BatchId { get; set; }
        
        public string FileType { get; set; }

        public string RecordType { get; set; }

        public DocumentType DocumentType { get; set; }
        #endregion
    }
}
