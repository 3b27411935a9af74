/*
 * Saga message carrying a contractor id and a pay date. Payment7ECalculateYTDSagaHandler sums
 * Total over that year up to the date.
 */
using System;

using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Module.PRPay22.Data.Transformers;
using RalmeVia.Module.PRPay22.Models.Payment;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
     public class Payment7ECalculateYTDSaga : ISaga
    {
        public string ContractorId { get; set; }
        public DateTime PayDate {get; set;}
    }
}
