/*
 * Carries one e-file request as seven settable properties: company id, resubmit flag, batch id,
 * file type, record type, amendment reason and document type, matching
 * Informative4807B1_7B_CreateEFileSaga member for member.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    #region Using Statements
    using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

    using simplyCQRS.Saga;
    #endregion

    public class Informative4807B1_7_CreateEFileSaga : ISaga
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
