/*
 * Holds the criteria for searching informative forms: company and contractor ids, filter flags
 * with their matching values, the document and informative types, and show, sort and paging
 * options. It has no behaviour of its own; handlers read its properties to decide which filters to
 * build.
 */
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class InformativesSearchQuery : IQuery
    {
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public bool OnlyFormsWithSerialNumber { get; set; }
        public bool FilterByEFileConfirmationId { get; set; }
        public bool FilterBySerialNumber { get; set; }
        public bool FilterByAmendedFlag { get; set; }
        public bool FilterByDocumentType { get; set; }
        public bool Amended { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public long SerialNumber { get; set; }
        public Data.Entities.Informatives.DocumentType DocumentType { get; set; }
        public InformativeType InformativeType { get; set; }
        public InformativeShowOptions ShowOptions { get; set; }
        public InformativeSortOptions SortOptions { get; set; }
        public InformativePagingModel PagingModel { get; set; }
    }
}
