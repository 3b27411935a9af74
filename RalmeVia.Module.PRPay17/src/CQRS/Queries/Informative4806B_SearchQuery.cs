/*
 * Holds the criteria for a 4806B informative search. They are the company and an optional
 * contractor, plus flags for validation filters. The e-file confirmation number and document type
 * values are meant for use with their flags, and PagingModel carries the page. It has the same
 * shape as the 4806A search query.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Data.Reducers;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class Informative4806B_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }

        public string CompanyId { get; set; }

        //Filtros de validacion
        public bool OnlyFormsWithSerialNumber { get; set; }

        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }

        public bool FilterByEFileConfirmationId { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public bool FilterByDocumentType { get; set; }

        public DocumentType DocumentType { get; set; }

        public InformativePagingModel PagingModel { get; set; }
    }
}
