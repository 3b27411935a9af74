/*
 * Declares only the request message for creating an I4807A e-file. It has the same fields as the
 * I4806D request: company id, resubmit flag, batch id, file type, record type and document type.
 */
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Base;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.Informative;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    /// <summary>
    /// Plain settable properties with no validation or defaults. Anything the caller leaves unset
    /// stays null, false or the enum's default.
    /// </summary>
    public class Informative4807A_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public DocumentType DocumentType { get; set; }
    }
}
