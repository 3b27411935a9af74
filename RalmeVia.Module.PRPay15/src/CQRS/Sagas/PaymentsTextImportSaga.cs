/*
 * Carries one text import of payments: the raw records as untyped objects, the informative type
 * they belong to, and a logger to report to.
 */
namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    using System.Collections.Generic;

    using RalmeVia.Module.PRPay15.Data.Enums;
    using RalmeVia.Logging;

    using simplyCQRS.Saga;

    public class PaymentsTextImportSaga : ISaga
    {
        public List<object> RawPayments { get; set; }

        public InformativeType InformativeType { get; set; }

        public ILogger Logger { get; set; }
    }
}
