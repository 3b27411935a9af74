/*
 * Holds a saga request's inputs as plain settable properties, with no validation: company,
 * resubmit flag, batch, file type, record type and document type.
 */
using RalmeVia.Module.PRPay15.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    using simplyCQRS.Saga;

    public class Informative4807_CreateEFileSaga : ISaga
    {
        #region Public Properties

        public string CompanyId { get; set; }

        public bool Resubmit { get; set; }

        public string BatchId { get; set; }

        public string FileType { get; set; }

        public string RecordType { get; set; }

        public DocumentType DocumentType { get; set; }

        #endregion Public Properties
    }
}
