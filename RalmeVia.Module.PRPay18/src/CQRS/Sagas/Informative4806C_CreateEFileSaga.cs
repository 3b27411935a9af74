/*
 * Plain settable data implementing ISaga: a company and batch identifier, the file, record and
 * document types, and a resubmit flag.
 */
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    public class Informative4806C_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }

        public bool Resubmit { get; set; }

        public string BatchId { get; set; }

        public string FileType { get; set; }

        public string RecordType { get; set; }

        public DocumentType DocumentType { get; set; }
    }
}
