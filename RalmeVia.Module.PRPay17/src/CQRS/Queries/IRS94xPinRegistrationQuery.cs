/*
 * Identifies a PIN registration by company or, when no company is given, by id.
 */
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS94xPinRegistrationQuery : IQuery
    {
        public string CompanyId { get; set; }
        public string Id { get; set; }
    }
}
