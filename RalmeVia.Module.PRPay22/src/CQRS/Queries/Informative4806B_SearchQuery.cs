/*
 * Holds the search criteria for 4806B informatives as settable properties: contractor and company
 * ids, boolean switches alongside EFileConfirmationNumber and DocumentType values, paging
 * settings, and an untracked-collection flag. The class contains no logic of its own.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806B_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }

        public string CompanyId { get; set; }

        public bool OnlyFormsWithSerialNumber { get; set; }

        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }

        public bool FilterByEFileConfirmationId { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public bool FilterByDocumentType { get; set; }

        public DocumentType DocumentType { get; set; }

        /// <summary>
        /// This is the same paging type the summary handler fills with currentPage, status and
        /// pageSize.
        /// </summary>
        public InformativePagingModel PagingModel { get; set; }

        public bool UntrackedCollection { get; set; }
    }
}
