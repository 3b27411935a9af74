/*
 * Carries the request to build a W2 e-file for one company: the company id, which W2EFileType to
 * produce and a resubmit number. It holds data only and has no behaviour of its own.
 */
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Licensing.CQRS.Sagas;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay17.Infrastructure.Utils;
using RalmeVia.Module.PRPay17.Mappings;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Web;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class W2CreateEFileSaga : ISaga
    {
        public string CompanyId { get; set; }
        public W2EFileType EFileType { get; set; }
        public string ResubmitNumber { get; set; }
    }

}
