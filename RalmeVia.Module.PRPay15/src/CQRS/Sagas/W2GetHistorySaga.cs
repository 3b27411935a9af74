/*
 * Builds the amendment history of a form by following links between raw documents. The handler
 * loads the requested document as a RavenJObject, walks backward through "Amends" ids and forward
 * through "AmendedBy" ids, and turns each document into a result row. It returns all rows sorted
 * newest first by CreatedOn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using Raven.Client;
using Raven.Json.Linq;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class W2GetHistorySaga : ISaga
    {
        public string Id { get; set; }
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

        /// <summary>
        /// SerialNumber is read as text and padded to 9 digits, so "42" becomes "000000042". A
        /// document holding an Amends key is labelled W-2cPR; any other is labelled W-2PR.
        /// </summary>
        public W2GetHistorySagaResult(string id, RavenJObject dynamicObject)
        {
            Id = id;
            SerialNumber = dynamicObject["SerialNumber"].Value<string>().PadLeft(9, '0');
            CreatedOn = dynamicObject["CreatedOn"].Value<DateTime>();
            Type = dynamicObject.Keys.Contains("Amends") ? "W-2cPR" : "W-2PR";
        }
    }

    public class W2GetHistorySagaHandler : SagaHandler<W2GetHistorySaga, List<W2GetHistorySagaResult>>
    {
        private readonly IDocumentSession _session;

        public W2GetHistorySagaHandler(IDocumentSession session)
        {
            _session = session;
            // Each link in the chain costs another Load, so the session's request cap is lifted.
            _session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override List<W2GetHistorySagaResult> Handle(W2GetHistorySaga saga)
        {
            var result = new List<W2GetHistorySagaResult>();
            RavenJObject currentW2JObject = RavenJObject.FromObject(_session.Load<object>(saga.Id));
            result.Add(new W2GetHistorySagaResult(saga.Id, currentW2JObject));

            RavenJObject tempW2JObject = currentW2JObject;

            // Process 'Amends' relationship
            while (tempW2JObject.ContainsKey("Amends"))
            {
                string amends = tempW2JObject["Amends"].ToString();
                tempW2JObject = RavenJObject.FromObject(_session.Load<object>(amends));
                result.Add(new W2GetHistorySagaResult(amends, tempW2JObject));
            }


            tempW2JObject = currentW2JObject;
            // Process 'AmendedBy' relationship
            while (tempW2JObject["AmendedBy"] != null &&
                   !string.IsNullOrWhiteSpace(tempW2JObject["AmendedBy"].ToString()))
            {
                try
                {
                    string amendedBy = tempW2JObject["AmendedBy"].ToString();
                    tempW2JObject = RavenJObject.FromObject(_session.Load<object>(amendedBy));
                    result.Add(new W2GetHistorySagaResult(amendedBy, tempW2JObject));
                }
                catch (Exception)
                {
                    // Any failure while loading or reading a later document ends the walk, and the
                    // rows already gathered are kept.
                    break;
                }
            }

            // Sorting by CreatedOn fixes the final order regardless of which walk found each
            // document.
            return result.OrderByDescending(x => x.CreatedOn).ToList();
        }
    }
}
