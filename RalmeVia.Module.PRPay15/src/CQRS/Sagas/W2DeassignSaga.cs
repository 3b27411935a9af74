/*
 * Resets assigned serial numbers to 0 on a company's forms by running patch-by-index operations on
 * the server. The informatives handler patches forms of one type and amended flag that still have
 * a serial number and an empty e-file confirmation number. The W2 handler targets every W2 of the
 * company, but its script leaves submitted forms untouched. Both block until the patch finishes
 * and then wait for indexes, so a following query sees the cleared numbers.
 */
using System;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS;
using simplyCQRS.Saga;
using RalmeVia.Data;
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.Infrastructure.Helpers.W2;

namespace RalmeVia.Module.PRPay15.CQRS.Sagas
{
    public class InformativesDeassignForCompanySaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }
    }
    public class W2DeassignForCompanySaga : ISaga
    {
        public string CompanyId { get; set; }
    }

    public class InformativesDeassignForCompanySagaHandler : SagaHandler<InformativesDeassignForCompanySaga>
    {
        private readonly IDocumentSession _session;

        public InformativesDeassignForCompanySagaHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override void Handle(InformativesDeassignForCompanySaga saga)
        {
            String companyDocumentId = _session.GetStringId<Company>(saga.CompanyId);
            
            // The Lucene criteria keep forms that already carry a confirmation number, and
            // [[EMPTY_STRING]] is the RavenDB token for matching an empty value. Amended is
            // formatted as True or False.
            string criteria = string.Format("CompanyId: {0} AND InformativeType: {1} AND Amended: {2} AND NOT SerialNumber: 0 AND EFileConfirmationNumber:[[EMPTY_STRING]]", companyDocumentId, saga.InformativeType, saga.Amended);
            // The false argument refuses to run against a stale index, and WaitForCompletion
            // blocks until every matching document is patched.
            _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex(
                QueryHelper.GetCorrespondingInformativeIndex(saga.InformativeType),
               new IndexQuery { Query = criteria },
               new ScriptedPatchRequest { Script = "this.SerialNumber = 0;" }, false).WaitForCompletion();

            _session.WaitForNonStaleIndex(QueryHelper.GetCorrespondingInformativeIndex(saga.InformativeType));
        }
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
            String companyDocumentId = _session.GetStringId<Company>(saga.CompanyId);

            // Submitted is checked inside the script rather than in the query, so all of the
            // company's W2s are visited and only unsubmitted ones lose their number.
            _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex(
                "W2Index",
               new IndexQuery { Query = "CompanyId:" + companyDocumentId },
               new ScriptedPatchRequest
               {
                   Script = @"
                        if (!this.Submitted) {
                            this.SerialNumber = 0;
                        }"
               }, false).WaitForCompletion();

            Bus.Execute(new WaitForNonStaleIndexesSaga { DocumentStore = _session.Advanced.DocumentStore });
        }
    }
}
