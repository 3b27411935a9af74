/*
 * Resets serial numbers on a company's W2C documents that have not been e-filed. The handler runs
 * a server-side patch over every W2CIndex match for the company and blocks until the patch ends.
 * It then waits for non-stale indexes so later reads see the cleared numbers.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class W2CDeassignForCompanySaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class W2CDeassignForCompanySagaHandler : SagaHandler<W2CDeassignForCompanySaga>
    {
        private readonly IDocumentSession _session;

        public W2CDeassignForCompanySagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(W2CDeassignForCompanySaga saga)
        {
            var companyId = _session.GetStringId<Company>(saga.CompanyId);

            // In JavaScript a missing, null or empty EFileConfirmationNumber is falsy, so those
            // forms get 0 and forms with a confirmation number keep their serial number.
            var query = @"
                        if (!this.EFileConfirmationNumber) {
                            this.SerialNumber = 0;
                        }";

            _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex(
                "W2CIndex",
                new IndexQuery { Query = "CompanyId:" + companyId },
                new ScriptedPatchRequest { Script = query }, false)
                .WaitForCompletion();

            Bus.Execute(new WaitForNonStaleIndexesSaga
            {
                DocumentStore = _session.Advanced.DocumentStore
            });
        }
    }
}
