/*
 * Carries the criteria for a paged informative search: company, contractor and one
 * InformativeType. It also holds switches for the serial-number, confirmation-number and amended
 * filters, plus show, sort and paging options. It holds values only and runs no logic.
 */
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class InformativesSearchQuery : IQuery
    {

        public string ContractorId { get; set; }
        public string CompanyId { get; set; }

        public bool OnlyFormsWithSerialNumber { get; set; }
        public bool FilterByEFileConfirmationId { get; set; }
        public bool FilterByAmendedFlag { get; set; }
        public bool Amended { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public InformativeType InformativeType { get; set; }
        public InformativeShowOptions ShowOptions { get; set; }

        public InformativeSortOptions SortOptions { get; set; }
        public InformativePagingModel PagingModel { get; set; }
    }
}
