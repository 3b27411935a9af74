/*
 * Saga state that carries a company identifier and a From/To date range.
 */
using simplyCQRS.Saga;
using System;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class CFSEAnnualReportSaga : ISaga
    {
        public string CompanyId { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}
