/*
 * Declares two saga messages that each carry a contractor id and a pay date.
 * Payment6ACalculateYTDSagaHandler and Payment7FCalculateYTDSagaHandler handle them by summing
 * from January 1 of the pay date's year through the pay date.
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
     public class Payment6ACalculateYTDSaga : ISaga
    {
        public string ContractorId { get; set; }
        public DateTime PayDate {get; set;}
    }

    public class Payment7FCalculateYTDSaga : ISaga
    {
        public string ContractorId { get; set; }
        public DateTime PayDate {get;set;}
    }
}
