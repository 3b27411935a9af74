/*
 * Defines the message for recreating W2 forms, a plain property bag carrying the company id, the
 * W2 document id and the year that its handler reads when the message is sent on the bus.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay15.CQRS.Commands.W2;
using RalmeVia.Module.PRPay15.Data;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;
using RalmeVia.Module.PRPay15.Models;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas {
	public class W2RecreateFormsSaga : ISaga {
		public string CompanyId { get; set; }
		public string W2Id { get; set; }
		public int Year { get; set; }
	}
}
