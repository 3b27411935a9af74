/*
 * Carries the parameters for creating a 480.7 e-file as a saga message: company, resubmission
 * flag, batch id, file, record and document types, and the amendment reason.
 */
#region

using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using simplyCQRS.Saga;
#endregion

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    public class Informative4807_CreateEFileSaga : ISaga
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
