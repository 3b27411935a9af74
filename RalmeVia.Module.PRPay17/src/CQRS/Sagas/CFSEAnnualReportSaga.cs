/*
 * Saga state that carries only a company identifier and a From–To date range, with no behavior.
 */
using System;
using RalmeVia.Data;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class CFSEAnnualReportSaga :  ISaga
    {
        public string CompanyId { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}
