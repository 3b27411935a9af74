/*
 * Holds the criteria for a 4806C informative search. CompanyId and ContractorId select whose forms
 * are searched. Flags turn on filters for serial number, e-file confirmation number and document
 * type, and the matching values sit alongside them. The query also says whether the collection is
 * untracked and which paging model applies.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    #region Referencias

    using simplyCQRS.Query;
    using RalmeVia.Module.PRPay22.Models.I480;
    using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

    #endregion

    public class Informative4806C_SearchQuery : IQuery
    {
        #region Interface IQuery members

        #region Atributos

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

        #endregion


        #endregion
    }
}
