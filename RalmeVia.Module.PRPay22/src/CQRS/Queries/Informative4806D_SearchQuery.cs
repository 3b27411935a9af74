/*
 * Carries search criteria for 4806D informatives: company and contractor ids, flags that switch
 * optional filters on, and the values those filters use. It also holds the paging model and the
 * untracked-collection choice.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4806D_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }

        public string CompanyId { get; set; }

        public bool OnlyFormsWithSerialNumber { get; set; }

        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }

        public bool FilterByEFileConfirmationId { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public bool FilterByDocumentType { get; set; }

        public bool UntrackedCollection { get; set; }

        /// <summary>
        /// Being an enum, this always holds some value, so FilterByDocumentType records whether it
        /// is meant to filter.
        /// </summary>
        public DocumentType DocumentType { get; set; }

        public InformativePagingModel PagingModel { get; set; }
    }
}
