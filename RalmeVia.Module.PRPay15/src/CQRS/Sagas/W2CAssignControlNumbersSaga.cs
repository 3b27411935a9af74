/*
 * Declares the message carrying the company id for assigning W-2C control numbers; the file
 * contains no logic.
 */
using NLog;
using RalmeVia.Data;
using RalmeVia.Module.PRPay15.CQRS.Queries;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Utils.Helpers;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class W2CAssignControlNumbersSaga : ISaga
    {
        public string CompanyId { get; set; }
    }
}
