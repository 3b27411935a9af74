/*
 * Carries the inputs for a search over informative forms: the company and contractor ids, switches
 * that narrow the search by serial number, e-file confirmation number and document type, the
 * confirmation number and document type to match, a switch for an untracked collection, and the
 * paging model. It holds data only and has no behaviour of its own.
 */
using simplyCQRS.Query;

using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using System.Linq.Expressions;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;


namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806G_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }

        public string CompanyId { get; set; }

        public bool OnlyFormsWithSerialNumber { get; set; }

        public bool OnlyFormsWithoutEFileConfirmationNumber { get; set; }

        public bool FilterByEFileConfirmationId { get; set; }

        public bool FilterByDocumentType { get; set; }

        public bool UntrackedCollection { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public DocumentType DocumentType { get; set; }

        public InformativePagingModel PagingModel { get; set; }
    }
}
