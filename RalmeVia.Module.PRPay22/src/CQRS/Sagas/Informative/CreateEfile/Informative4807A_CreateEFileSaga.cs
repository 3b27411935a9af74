/*
 * Declares the input message for an e-file run; it has the same seven properties as
 * Informative4806D_CreateEFileSaga: company id, resubmit flag, batch id, file type, record type,
 * amendment reason and document type filter.
 */
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Exceptions;
using FileHelpers;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Abstractions.Extensions;
using Raven.Client;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.CreateEfile
{
    /// <summary>
    /// Holds data only: nothing here checks values, so any property may arrive null or at its
    /// default.
    /// </summary>
    public class Informative4807A_CreateEFileSaga : ISaga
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
