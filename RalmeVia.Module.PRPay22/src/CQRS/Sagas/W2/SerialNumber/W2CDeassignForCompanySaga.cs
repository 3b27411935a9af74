/*
 * Resets SerialNumber to 0 on the company's W2C documents found through W2CIndex, but only on
 * those without an e-file confirmation number. It does this with a server-side scripted patch and
 * then waits on indexes.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Sagas.W2.SerialNumber
{
    using RalmeVia.Data;
    using RalmeVia.Module.PRPay22.Data.Entities;

    using Raven.Abstractions.Data;
    using Raven.Client;

    using simplyCQRS;
    using simplyCQRS.Saga;

    public class W2CDeassignForCompanySaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class W2CDeassignForCompanySagaHandler : SagaHandler<W2CDeassignForCompanySaga>
    {
        private readonly IDocumentSession _session;

        public W2CDeassignForCompanySagaHandler(
            IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(W2CDeassignForCompanySaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);

            IndexQuery indexQuery = new IndexQuery();
            indexQuery.Query = @"CompanyId:" + companyId;
            ScriptedPatchRequest patchRequest = new ScriptedPatchRequest();
            // In JavaScript a null, missing or empty EFileConfirmationNumber is falsy, so only
            // those documents lose their number. Documents with a confirmation keep theirs.
            patchRequest.Script = @"
                        if (!this.EFileConfirmationNumber) {
                            this.SerialNumber = 0;
                        }";

            // WaitForCompletion blocks until the set-based patch ends, so the index wait that
            // follows starts only after the changes are written.
            _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex("W2CIndex", indexQuery, patchRequest, false).WaitForCompletion();

            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
        }
    }
}
