/*
 * Carries the inputs for importing payments of one informative type for one company: the raw
 * parsed rows, a progress logger and the company id.
 */
using System.Collections.Generic;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.Data.Enums;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PaymentTuChequeraImportSaga : ISaga
    {
        public List<object> RawPayments { get; set; }
        public InformativeType InformativeType { get; set; }
        public ILogger Logger { get; set; }
        public string CompanyId { get; set; }
    }
}
