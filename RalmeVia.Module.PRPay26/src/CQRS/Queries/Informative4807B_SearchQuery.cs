/*
 * Holds the inputs of an Informative4807B search as a plain IQuery. These are contractor and
 * company ids, boolean options, an e-file confirmation number, a DocumentType and a paging model.
 * It contains no logic.
 */
using RalmeVia.Module.PRPay26.Data.Entities.Informatives;
using RalmeVia.Module.PRPay26.Data.Indexes;
using RalmeVia.Module.PRPay26.Infrastructure.Helpers.Informatives;
using RalmeVia.Module.PRPay26.Models.I480;
using simplyCQRS.Query;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay26.CQRS.Queries
{
    public class Informative4807B_SearchQuery : IQuery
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
        /// <summary>
        /// The summary handlers build this same paging model type with page 1 and an unbounded page
        /// size.
        /// </summary>
        public InformativePagingModel PagingModel { get; set; }
    }
}
