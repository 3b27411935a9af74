/*
 * A saga message that implements ISaga and carries only data. It names the company, a batch id,
 * file and record types, the document type, a resubmit flag and an amendment reason.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    using Data.Entities.Informatives;
    using simplyCQRS.Saga;

    public class Informative48030_CreateEFileSaga : ISaga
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
