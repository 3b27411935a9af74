/*
 * Plain saga message with settable properties and no behavior. It identifies a company by id and
 * carries resubmission, batch, file type, record type and document type choices for its handler.
 * Until they are set, properties hold null, false or the enum's default value.
 */
using Newtonsoft.Json;
using RalmeVia.Module.PRPay18.CQRS.Queries;
using RalmeVia.Module.PRPay18.Data;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using RalmeVia.Module.PRPay18.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers;
using RalmeVia.Module.PRPay18.Infrastructure.Helpers.W2;
using RalmeVia.Utils;
using RalmeVia.Utils.Extensions;
using RalmeVia.Data;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay18.CQRS.Sagas
{
    public class Informative4806B_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public DocumentType DocumentType { get; set; }
    }
}
