/*
 * Carries the company ids and the From/To date range for a payroll text export.
 */
using System;
using System.Collections.Generic;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas {
    public class PayrollTextExportSaga : ISaga {
        public IEnumerable<string> CompanyIds { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}
