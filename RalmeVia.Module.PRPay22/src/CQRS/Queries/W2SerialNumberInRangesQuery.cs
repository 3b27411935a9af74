/*
 * A request object pairing a company id with a single serial number; it holds no logic.
 */
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class W2SerialNumberInRangesQuery : IQuery
    {
        #region Properties

        public string CompanyId { get; set; }

        public long SerialNumber { get; set; }

        #endregion
    }
}
