/*
 * Holds the search criteria for Informative4807D records, with the same members as the
 * Informative4807C query: CompanyId, filter flags, the values those flags compare against, and
 * paging.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Indexes;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// Each bool only switches a filter on. EFileConfirmationNumber and DocumentType hold the
    /// values those filters compare against.
    /// </summary>
    public class Informative4807D_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public bool OnlyFormsWithSerialNumber { get; set; }
        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }
        public bool FilterByEFileConfirmationId { get; set; }
        public bool FilterByDocumentType { get; set; }
        public bool UntrackedCollection { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public DocumentType DocumentType { get; set; }
        public InformativePagingModel PagingModel { get; set; }
    }
}
