/*
 * Holds the search criteria for 4807D informative forms. It has the same fields as the 4807A,
 * 4807B and 4807C search queries: company and contractor ids, flags that switch filters on, a
 * confirmation number, a document type and a paging model.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using System.Linq.Expressions;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class Informative4807D_SearchQuery : IQuery
    {
        public string ContractorId { get; set; }
        public string CompanyId { get; set; }
        public bool OnlyFormsWithSerialNumber { get; set; }
        public bool OnlyFormsWithoutEFileConfirmationlNumber { get; set; }
        public bool FilterByEFileConfirmationId { get; set; }
        public bool FilterByDocumentType { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public DocumentType DocumentType { get; set; }
        public InformativePagingModel PagingModel { get; set; }
    }

}
