/*
 * Saga message giving a company id, an employee type and a quarter, all as strings.
 */
using Raven.Client;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class UnemploymentAndDisabilityEmployeeListReportSaga : ISaga
    {
        public string CompanyId { get; set; }
        public string EmployeeType { get;set; }
        public string Quarter { get;set; }
    }
}
