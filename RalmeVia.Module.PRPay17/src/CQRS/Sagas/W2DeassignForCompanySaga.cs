/*
 * Resets SerialNumber to 0 on every W2Index document for a company whose Submitted flag is false,
 * using a server-side scripted patch. It then blocks until the indexes are no longer stale.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class W2DeassignForCompanySaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class W2DeassignForCompanySagaHandler : SagaHandler<W2DeassignForCompanySaga>
    {
        private readonly IDocumentSession _session;

        public W2DeassignForCompanySagaHandler(IDocumentSession session)
        {
            _session = session;
        }
        public override void Handle(W2DeassignForCompanySaga saga)
        {
            // The incoming id is normalized through GetStringId before it is placed into the
            // Lucene query text.
            var companyId = _session.GetStringId<Company>(saga.CompanyId);

            // WaitForCompletion blocks until the patch operation ends, so the index wait below
            // starts only after every matching document has been patched.
            _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex("W2Index",
                    new IndexQuery
                    {
                        Query = "CompanyId:" + companyId
                    },
                    new ScriptedPatchRequest
                    {
                        Script = @"
                        if (!this.Submitted) {
                            this.SerialNumber = 0;
                        }"
                    }).WaitForCompletion();

            // Later queries against the indexes then see the reset serial numbers.
            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
        }
    }
}
