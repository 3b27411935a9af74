/*
 * Carries saga state through ISaga as plain settable properties, with no behaviour of its own.
 */
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay16.CQRS.Sagas
{
    public class Informative4806C_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }

        public Data.Entities.Informatives.DocumentType DocumentType { get; set; }
        /// <summary>
        /// Leaves strings null and Resubmit false until set.
        /// </summary>
        public Informative4806C_CreateEFileSaga()
        {
        }
    }
}
