/*
 * Carries the criteria for an Informative4807A search: the company and contractor ids, boolean
 * switches that each turn on one filter, the values those filters compare against, an
 * untracked-collection flag and the paging settings.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807A_SearchQuery : IQuery
    {
        public string ContractorId{ get; set; }

        public string CompanyId{ get; set; }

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
