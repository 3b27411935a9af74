/*
 * Holds the inputs for looking up an IRS943 return: a document id, or a company id with a year.
 */
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS943Query : IQuery
    {
        #region Properties

        public string IRS943Id { get; set; }
        public string CompanyId { get; set; }
        public int Year { get; set; }

        #endregion Properties
    }
}
