/*
 * Clears SerialNumber to 0 for the company's W2s in W2Index that have no e-file confirmation
 * number. It uses a scripted patch run on the server, blocks until the patch completes, and then
 * waits on indexes.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.SerialNumber
{
    using RalmeVia.Data;
    using RalmeVia.Module.PRPay22.Data.Entities;

    using Raven.Abstractions.Data;
    using Raven.Client;

    using simplyCQRS;
    using simplyCQRS.Saga;

    public class W2DeassignForCompanySaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class W2DeassignForCompanySagaHandler : SagaHandler<W2DeassignForCompanySaga>
    {
        private readonly IDocumentSession _session;

        public W2DeassignForCompanySagaHandler(
            IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(W2DeassignForCompanySaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);

            IndexQuery indexQuery = new IndexQuery();
            // The Lucene term restricts the patch to W2Index entries whose CompanyId equals the
            // converted id.
            indexQuery.Query = @"CompanyId:" + companyId;

            ScriptedPatchRequest patchRequest = new ScriptedPatchRequest();
            // A falsy confirmation number (null, absent or empty) triggers the reset, so e-filed
            // W2s keep their serial numbers.
            patchRequest.Script = @"
                        if (!this.EFileConfirmationNumber) {
                            this.SerialNumber = 0;
                        }";

            _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex("W2Index", indexQuery, patchRequest, false).WaitForCompletion();

            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
        }
    }
}
