/*
 * Declares a query that carries a W2 serial number and a company id as its parameters; the type
 * itself holds no logic.
 */
using simplyCQRS.Query;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Indexes;
using BrataLorServer.Models;
using RalmeVia.Module.PRPay17.Data.Services;
using StringNumber = RalmeVia.Data.StringNumber;
using Raven.Abstractions.Extensions;
using Raven.Client;
using Raven.Client.Linq;
using NLog;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
	public class W2BySerialNumberQuery : IQuery
	{
		public long SerialNumber { get; set; }
		public string CompanyId { get; set; }
	}
}
