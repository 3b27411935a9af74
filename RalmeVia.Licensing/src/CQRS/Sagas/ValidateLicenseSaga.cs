/*
 * Declares the saga that carries an application name, product code and language for license
 * validation over the bus; this file holds only that input type.
 */
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Licensing.Data.Enums;
using Microsoft.Win32;
using RalmeVia.Licensing.CQRS.Queries;
using RalmeVia.Licensing.CQRS.Commands;
using BrataLorServer.Models.V1.Requests.License;
using BrataLorServer.Models.V1.Responses.License;
using RestSharp;
using RalmeVia.Logging;
using System.ServiceModel;
using Data = RalmeVia.Licensing.Data;
using NLog;
using RalmeVia.Licensing.Data.Entities;

namespace RalmeVia.Licensing.CQRS.Sagas
{
    public class ValidateLicenseSaga : ISaga
    {
		public string Application { get; set; }
        public string ProductCode { get; set; }
        public string Language { get; set; }
    }

}
