/*
 * Declares the message for e-filing a 941-PR. It carries only the e-file form model and the module
 * configuration, and it has no behaviour of its own.
 */
using System.Xml.Serialization;
using AutoMapper;
using NLog;
using BrataLorServer.Models.V1.Requests.TaxForm;
using RalmeVia.Config;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.Data.Entities;
using RalmeVia.Licensing.Data.Enums;
using RalmeVia.Logging;
using RalmeVia.Module.PRPay22.CQRS.Commands;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.eFiles;
using RalmeVia.Module.PRPay22.eFiles._940;
using RalmeVia.Module.PRPay22.Models.EFile;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS941;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Hashing;
using RestSharp;
using simplyCQRS;
using simplyCQRS.Saga;

using Return = RalmeVia.Module.PRPay22.eFiles._941PinRegistration.Return;
using RalmeVia.Module.PRPay22.eFilesMappings;
using RalmeVia.Module.PRPay22.Models.Company;
using BrataLorServer.Models.V1.Responses.TaxForm;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class IRS941PReFileSaga : ISaga
    {
        /// <summary>
        /// The 941 e-file form data.
        /// </summary>
        public IRS941eFileModel Model { get; set; }
        /// <summary>
        /// Module settings such as the application name and product code, as used by the other
        /// e-file sagas.
        /// </summary>
        public ModuleConfig Config { get; set; }
    }
}
