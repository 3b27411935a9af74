/*
 * Saga message that carries a single company id to whichever handler processes it.
 */
using Raven.Client;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class EmployeeListReportSaga : ISaga
    {
        public string CompanyId { get; set; }
    }
}
