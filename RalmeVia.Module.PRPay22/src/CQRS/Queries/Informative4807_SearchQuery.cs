/*
 * Search criteria for Informative4807 forms: contractor and company ids, a boolean switch for each
 * optional filter, the confirmation number and document type those filters compare against, a
 * paging model, and a flag choosing an untracked collection.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using simplyCQRS.Query;
using System;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Informative4807_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public bool OnlyFormsWithSerialNumber { get; set; }
        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }
        public bool FilterByEFileConfirmationId { get; set; }
        public bool FilterByDocumentType { get; set; }
        public bool UntrackedCollection { get; set; }
        public System.String EFileConfirmationNumber { get; set; }
        public DocumentType DocumentType { get; set; }
        public InformativePagingModel PagingModel { get; set; }
    }
}
