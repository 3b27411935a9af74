/*
 * Holds the inputs for a W2C search as an IQuery: a company id, two boolean flags, a confirmation
 * number and a paging model.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    using RalmeVia.Module.PRPay22.Models.W2;
    using simplyCQRS.Query;

    public class W2CSearchWithoutReducerQuery : IQuery
    {
        public string CompanyId { get; set; }

        public bool OnlyFormsWithSerialNumber { get; set; }

        public bool FilterByEFileConfirmationId { get; set; }

        public string EFileConfirmationNumber { get; set; }

        public W2PagingModel PagingModel { get; set; }
    }
}
