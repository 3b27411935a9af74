/*
 * Carries the parameters of a 480.7D e-file run: company, resubmission flag, batch id, file type,
 * record type, amendment reason and the document type of the forms to include.
 */
using AutoMapper;
using FileHelpers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay19.CQRS.Queries;
using RalmeVia.Module.PRPay19.Data.Entities;
using RalmeVia.Module.PRPay19.Data.Entities.Informatives;
using RalmeVia.Module.PRPay19.Data.Enums;
using RalmeVia.Module.PRPay19.Data.FileStructure.Informatives;
using RalmeVia.Module.PRPay19.Infrastructure;
using RalmeVia.Module.PRPay19.Infrastructure.Helpers;
using RalmeVia.Module.PRPay19.Models.I480;
using RalmeVia.Utils.Exceptions;
using RalmeVia.Utils.Extensions;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Module.PRPay19.Infrastructure.Calculations;
using RalmeVia.Module.PRPay19.Mappings;

namespace RalmeVia.Module.PRPay19.CQRS.Sagas
{
    public class Informative4807D_CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public bool Resubmit { get; set; }
        public string BatchId { get; set; }
        public string FileType { get; set; }
        public string RecordType { get; set; }
        public string AmendmentReason { get; set; }
        /// <summary>
        /// Written with its full namespace, so it names the Informatives entity DocumentType
        /// whatever other namespaces are imported.
        /// </summary>
        public RalmeVia.Module.PRPay19.Data.Entities.Informatives.DocumentType DocumentType { get; set; }

    }
}
