/*
 * Carries a 4807G search request with the same fields as the 4806A search: company, optional
 * contractor, flags that switch on filters, the confirmation number and document type they compare
 * with, paging, and the untracked-collection flag.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807G_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public bool OnlyFormsWithSerialNumber { get; set; }
        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }
        public bool FilterByEFileConfirmationId { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public bool FilterByDocumentType { get; set; }
        public bool UntrackedCollection { get; set; }
        public DocumentType DocumentType { get; set; }
        public InformativePagingModel PagingModel { get; set; }
    }
}
