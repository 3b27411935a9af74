/*
 * Carries the criteria for an informative search as a plain IQuery object: a company and
 * contractor id, switches for serial number, e-file confirmation number and document type filters,
 * an untracked-collection flag and a paging model. It holds only settable properties with no
 * validation or defaults.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807E_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }

        public string CompanyId { get; set; }

        public bool OnlyFormsWithSerialNumber { get; set; }

        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }

        public bool FilterByEFileConfirmationId { get; set; }

        public bool UntrackedCollection { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public bool FilterByDocumentType { get; set; }

        /// <summary>
        /// When left unset, DocumentType holds the enum's zero value.
        /// </summary>
        public DocumentType DocumentType { get; set; }

        public InformativePagingModel PagingModel { get; set; }
    }
}
