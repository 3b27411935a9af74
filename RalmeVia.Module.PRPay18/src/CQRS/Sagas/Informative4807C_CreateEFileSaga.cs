/*
 * Holds a saga's input values as plain settable properties; nothing here validates or derives
 * them, so unset strings stay null.
 */
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    public class Informative4807C_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        /// <summary>
        /// Defaults to false when never set.
        /// </summary>
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public DocumentType DocumentType { get; set; }
    }
}
