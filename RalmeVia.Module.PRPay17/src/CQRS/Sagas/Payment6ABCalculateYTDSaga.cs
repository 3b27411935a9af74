/*
 * Requests a contractor's 4806AB payment totals for PayDate's year up to PayDate.
 */
using simplyCQRS.Saga;
using System;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas {
    public class Payment6ABCalculateYTDSaga : ISaga {
        public string ContractorId { get; set; }

        public DateTime PayDate { get; set; }
    }
}
