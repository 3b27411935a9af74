/*
 * Builds the amendment history of a W-2 document as a flat list, newest first. It loads the
 * document as raw JSON, follows Amends links backward and AmendedBy links forward from it, and
 * adds one summary per document reached. It then sorts them all by CreatedOn, newest first. Each
 * summary records the id, padded serial number, creation time and a type label chosen by whether
 * the document has an Amends key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using simplyCQRS.Saga;
using Raven.Client;
using Raven.Json.Linq;


namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2
{
	public class W2GetHistorySaga:ISaga
	{
		public string Id { get; set; }
	}

	public class W2GetHistorySagaHandler : SagaHandler<W2GetHistorySaga, List<W2GetHistorySagaResult>>
	{
		private readonly IDocumentSession _session;

		public W2GetHistorySagaHandler(IDocumentSession session)
		{
			_session = session;
			_session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
		}

		public override List<W2GetHistorySagaResult> Handle(W2GetHistorySaga saga)
		{
			List<W2GetHistorySagaResult> results = new List<W2GetHistorySagaResult>();

			var w2Json = RavenJObject.FromObject(_session.Load<object>(saga.Id));
			
			results.Add(new W2GetHistorySagaResult(saga.Id,w2Json));

			var current = w2Json;
			// The backward walk ends when a document has no Amends key or the referenced document
			// cannot be loaded.
			while (current.ContainsKey("Amends"))
			{
				var id = current["Amends"].ToString();
				var previous = _session.Load<object>(id);
				// The earlier statement may have been deleted.
				if (previous == null)
				{
					break;
				}
				current = RavenJObject.FromObject(previous);

				results.Add(new W2GetHistorySagaResult(id,current));
			}

			current = w2Json;
			while(current["AmendedBy"] != null && !string.IsNullOrWhiteSpace(current["AmendedBy"].ToString()))
			{
				// Any exception while loading or converting the next document ends the forward
				// walk and keeps what was already collected.
				try
				{
					var id = current["AmendedBy"].ToString();
					current = RavenJObject.FromObject(_session.Load<object>(id));
					results.Add(new W2GetHistorySagaResult(id,current));
				}
				catch (Exception)
				{
					break;
				}
			}

			return results.OrderByDescending(x=>x.CreatedOn).ToList();
		}
	}

	public class W2GetHistorySagaResult
	{
		public string Id { get; set; }
		public string SerialNumber { get; set; }
		public DateTime CreatedOn { get; set; }
		public string Type { get; set; }

		public W2GetHistorySagaResult()
		{
		}

		public W2GetHistorySagaResult(string id, RavenJObject dynamicObject)
		{
			Id = id;
			// Serial numbers are left-padded to nine characters; for example, "123" becomes
			// "000000123".
			SerialNumber = dynamicObject["SerialNumber"].Value<string>().PadLeft(9,'0');
			CreatedOn = dynamicObject["CreatedOn"].Value<DateTime>();
			Type = dynamicObject.Keys.Contains("Amends") ? "W-2cPR" : "W-2PR";
		}
	}
}
