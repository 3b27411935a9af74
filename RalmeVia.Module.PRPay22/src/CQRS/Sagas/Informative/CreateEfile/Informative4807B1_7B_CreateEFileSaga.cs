/*
 * Carries one request to Informative4807B1_7B_CreateEFileSagaHandler, whose Handle converts
 * CompanyId to a document id and uses Resubmit, FileType and AmendmentReason to fill the SU, PA
 * and summary records.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    #region Using Statements
    using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

    using simplyCQRS.Saga;
    #endregion

    public class Informative4807B1_7B_CreateEFileSaga : ISaga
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
