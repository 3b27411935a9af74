/*
 * Carries the settings for an informative search: the company and contractor ids, boolean switches
 * that turn individual filters on, the confirmation number and document type those filters compare
 * against, an untracked-collection flag and the paging settings.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Models.I480;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// Query
    /// </summary>
    public class Informative4806SP_SearchQuery : IQuery
    {
        public string ContractorId
        {
            get;
            set;
        }

        public string CompanyId
        {
            get;
            set;
        }

        public bool OnlyFormsWithSerialNumber
        {
            get;
            set;
        }

        public bool OnlyFormsWithoutEFileConfirmationNumber
        {
            get;
            set;
        }

        public bool FilterByEFileConfirmationId
        {
            get;
            set;
        }

        public bool FilterByDocumentType
        {
            get;
            set;
        }

        public bool UntrackedCollection
        {
            get;
            set;
        }

        public string EFileConfirmationNumber
        {
            get;
            set;
        }

        /// <summary>
        /// If it is never set, this holds the enum's zero value rather than being absent, so a
        /// filter on it still has a value to compare.
        /// </summary>
        public DocumentType DocumentType
        {
            get;
            set;
        }

        public InformativePagingModel PagingModel
        {
            get;
            set;
        }
    }
}
