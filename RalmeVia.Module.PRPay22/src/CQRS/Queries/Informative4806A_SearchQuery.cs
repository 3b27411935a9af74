/*
 * Carries a 4806A search request: a required company, an optional contractor, bool flags that each
 * switch on one filter in the handler, the confirmation number and document type those filters
 * compare with, paging, and an UntrackedCollection flag passed to the collection helper.
 */
using RalmeVia.Data;
using Raven.Client;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806A_SearchQuery : IQuery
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
