/*
 * Loads one document by id and walks its chain of versions in both directions. It first follows
 * each document's "Amends" link back to older versions, then reloads the starting document and
 * follows "AmendedBy" links forward to newer ones. Documents are loaded as untyped objects and
 * converted to RavenJObject, so any document with these fields can be read. Each visited document
 * becomes one result entry, and the combined list is sorted newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Mappings;
using Raven.Client;
using Raven.Json.Linq;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative
{
    public class InformativeGetHistorySaga : ISaga
    {
        public string Id { get; set; }
    }

    public class InformativeGetHistorySagaHandler : SagaHandler<InformativeGetHistorySaga, List<InformativeGetHistorySagaResult>>
    {
        private readonly IDocumentSession _session;

        public InformativeGetHistorySagaHandler(IDocumentSession session)
        {
            _session = session;
            // Each link in the chain costs one Load request, so the session's request limit is
            // lifted to keep a long chain from exceeding it.
            session.Advanced.MaxNumberOfRequestsPerSession = Int32.MaxValue;
        }

        public override List<InformativeGetHistorySagaResult> Handle(InformativeGetHistorySaga saga)
        {
            var historyItems = new List<InformativeGetHistorySagaResult>();
            var currentObject = RavenJObject.FromObject(_session.Load<object>(saga.Id));
            /* add main information form and go down in history */
            historyItems.Add(new InformativeGetHistorySagaResult(saga.Id, currentObject));
            // A link counts only if the field is present and not blank, so a null, empty or
            // whitespace "Amends" value ends the backward walk.
            while (currentObject["Amends"] != null && !String.IsNullOrWhiteSpace(currentObject["Amends"].ToString()))
            {
                var resultId = currentObject["Amends"].ToString();
                var previousObject = _session.Load<object>(resultId);
                /* some data may have been deleted */
                if (previousObject == null)
                {
                    // Leaves the entries gathered so far intact and simply stops at the gap.
                    break;
                }
                currentObject = RavenJObject.FromObject(previousObject);
                historyItems.Add(new InformativeGetHistorySagaResult(resultId, currentObject));
            }

            /* now go up in history */
            currentObject = RavenJObject.FromObject(_session.Load<object>(saga.Id));
            // The forward walk starts again from the original document, because currentObject now
            // holds the oldest version reached above.
            while (currentObject["AmendedBy"] != null && !String.IsNullOrWhiteSpace(currentObject["AmendedBy"].ToString()))
            {
                /* some data may have been deleted */
                try {
                    // Unlike the backward walk, any exception here ends the walk instead of
                    // propagating, including a missing document or a missing field read by the
                    // result constructor.
                    var resultId = currentObject["AmendedBy"].ToString();
                    currentObject = RavenJObject.FromObject(_session.Load<object>(resultId));
                    historyItems.Add(new InformativeGetHistorySagaResult(resultId, currentObject));

                }
                catch (Exception ex)
                {
                    break;
                }
            }

            // Backward and forward entries are interleaved in the list, so sorting restores order.
            // For example, versions created on days 1, 2 and 3 come out as 3, 2, 1.
            return historyItems.OrderByDescending(x => x.CreatedOn).ToList();
        }
    }

    /// <summary>
    /// Holds the summary of one version in the history chain.
    /// </summary>
    public class InformativeGetHistorySagaResult
    {
        public string Id { get; set; }
        public string SerialNumber { get; set; }
        public DateTime CreatedOn { get; set; }
        public string Type { get; set; }

        public InformativeGetHistorySagaResult()
        {
            
        }

        public InformativeGetHistorySagaResult(string id, RavenJObject dynamicObject)
        {
            Id = id;
            // Pads the serial number to nine characters, so "123" becomes "000000123". Longer
            // values are left unchanged.
            SerialNumber = dynamicObject["SerialNumber"].Value<string>().PadLeft(9, '0');
            CreatedOn = dynamicObject["CreatedOn"].Value<DateTime>();
            Type = dynamicObject["DocumentType"].Value<string>();
        }
    }
}
