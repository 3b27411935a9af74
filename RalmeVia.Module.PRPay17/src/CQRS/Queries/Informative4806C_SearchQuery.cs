/*
 * Carries the search criteria for Informative4806C forms: a required company id, an optional
 * contractor id, boolean switches with the values they compare against, and paging.
 */
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Models;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class Informative4806C_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }

        public bool OnlyFormsWithSerialNumber { get; set; }
        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }

        /// <summary>
        /// Only consulted when FilterByEFileConfirmationId is true, then matched exactly by the
        /// handler.
        /// </summary>
        public bool FilterByEFileConfirmationId { get; set; }
        public string EFileConfirmationNumber { get; set; }

        public bool FilterByDocumentType { get; set; }
        public DocumentType DocumentType { get; set; }

        public InformativePagingModel PagingModel { get; set; }
    }
}
