/*
 * Declares a saga type that holds three settable values, a company id, an e-file type and a
 * resubmit number, and defines no behavior of its own.
 */
using RalmeVia.Module.PRPay23.Data;
using RalmeVia.Module.PRPay24.Data;
using RalmeVia.Module.PRPay24.Data.Models;
using RalmeVia.Data;
using simplyCQRS;
using RalmeVia.Module.PRPay24.CQRS.Messaging.W2;
using RalmeVia.Module.PRPay24.Data.Enums;
using RalmeVia.Utils.Web;
using BrataLorServer.Models;
using simplyCQRS.Saga;
using NLog;
using RalmeVia.Config;
using AutoMapper;
using Raven.Abstractions.Data;

namespace RalmeVia.Module.PRPay24.CQRS.Sagas.W2.CreateEfile
{
    /// <summary>
    /// No members beyond these auto-properties, so nothing checks or ties the values together.
    /// </summary>
    public class W2CreateEFileSaga:ISaga
    {
        public string CompanyId { get; set; }
        public W2EFileType EFileType { get; set; }
        public string ResubmitNumber { get; set; }
    }
}
