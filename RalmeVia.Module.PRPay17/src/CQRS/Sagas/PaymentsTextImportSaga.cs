/*
 * Carries untyped raw payment records to import, the informative type they belong to and a logger
 * for the import.
 */
using simplyCQRS.Saga;
using Newtonsoft.Json.Linq;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Logging;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas {
    public class PaymentsTextImportSaga : ISaga {
        public List<object> RawPayments { get; set; }

        public InformativeType InformativeType { get; set; }

        public ILogger Logger { get; set; }
    }
}
