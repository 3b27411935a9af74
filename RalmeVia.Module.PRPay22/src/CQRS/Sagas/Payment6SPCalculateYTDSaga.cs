/*
 * Saga message carrying a contractor id and pay date for year-to-date totals.
 */
using System;
using Raven.Client;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class Payment6SPCalculateYTDSaga : ISaga
    {
        public string ContractorId { get; set; }
        public DateTime PayDate { get; set; }
    }
}
