/*
 * Builds the amendment history of a W2 document by walking links in both directions on raw JSON.
 * Starting from the document with the given Id, it follows Amends back to earlier forms and
 * AmendedBy forward to later ones. Each loaded document is wrapped in a W2GetHistorySagaResult,
 * and the whole list is returned newest first by CreatedOn.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Infrastructure.Helpers;
using Raven.Client;
using simplyCQRS.Saga;
using System;
using System.Collections.Generic;
using System.Linq;
using Raven.Json.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class W2GetHistorySaga : ISaga
    {
        public string Id { get; set; }
    }

    public class W2GetHistorySagaHandler : SagaHandler<W2GetHistorySaga, List<W2GetHistorySagaResult>>
    {
        private readonly IDocumentSession _session;

        public W2GetHistorySagaHandler(IDocumentSession session)
        {
            _session = session;
            // Every link in a chain costs one Load, so the per-session request cap is lifted to
            // keep long chains under the limit.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override List<W2GetHistorySagaResult> Handle(W2GetHistorySaga saga)
        {
            var result = new List<W2GetHistorySagaResult>();
            // The document is loaded as object and converted to RavenJObject so its fields can be
            // read by name whatever its stored type.
            var currentW2Json = RavenJObject.FromObject(_session.Load<object>(saga.Id));
            result.Add(new W2GetHistorySagaResult(saga.Id, currentW2Json));

            var list = currentW2Json;
            // The backward walk ends at the first loaded document that has no Amends key.
            while (list.ContainsKey("Amends"))
            {
                var amendId = list["Amends"].ToString();

                list = RavenJObject.FromObject(_session.Load<object>(amendId));
                result.Add(new W2GetHistorySagaResult(amendId, list));
            }

            list = currentW2Json;
            // The forward walk stops when AmendedBy is missing or blank. Any exception while
            // loading or converting also ends it, keeping the entries already added.
            while (list["AmendedBy"] != null && !string.IsNullOrWhiteSpace(list["AmendedBy"].ToString()))
            {
                try
                {
                    var amendId = list["AmendedBy"].ToString();

                    list = RavenJObject.FromObject(_session.Load<object>(amendId));

                    result.Add(new W2GetHistorySagaResult(amendId, list));
                }
                catch (Exception)
                {
                    break;
                }
            }

            // Ordering by CreatedOn mixes both walks, so the starting document lands wherever its
            // date places it.
            return result.OrderByDescending(x => x.CreatedOn).ToList();
        }
    }

    public class W2GetHistorySagaResult
    {
        public string Id { get; set; }
        public string SerialNumber { get; set; }
        public DateTime CreatedOn { get; set; }
        public string Type { get; set; }

        public W2GetHistorySagaResult() { }

        public W2GetHistorySagaResult(string id, RavenJObject dynamicObject)
        {
            Id = id;
            // The serial number is left-padded with zeros to 9 characters, so "1234" becomes
            // "000001234". A missing SerialNumber key makes this line throw.
            SerialNumber = dynamicObject["SerialNumber"].Value<string>().PadLeft(9, '0');
            CreatedOn = dynamicObject["CreatedOn"].Value<DateTime>();
            // A document that carries an Amends key is labeled W-2cPR; any other document is
            // labeled W-2PR.
            Type = dynamicObject.Keys.Contains("Amends") ? "W-2cPR" : "W-2PR";
        }
    }
}
