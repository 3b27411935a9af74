/*
 * Releases the serial numbers held by a company's informatives that have not been e-filed, for one
 * informative type and amended flag. It builds a Lucene query over the type's index and runs a
 * server-side scripted patch that sets SerialNumber to 0 on every match. It then waits for the
 * patch and for the index to become non-stale, so that following queries see the freed numbers.
 */
using FluentValidation;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2;
using Raven.Abstractions.Data;
using Raven.Client;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas.Informative.SerialNumber
{
    public class InformativesDeassignForCompanySaga : ISaga
    {
        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }
    }

    public class InformativesDeassignForCompanySagaHandler : SagaHandler<InformativesDeassignForCompanySaga>
    {
        private readonly IDocumentSession _session;

        public InformativesDeassignForCompanySagaHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override void Handle(InformativesDeassignForCompanySaga saga)
        {
            var companyId = _session.GetStringId<RalmeVia.Module.PRPay22.Data.Entities.Company>(saga.CompanyId);
            // Matches only records that have a serial number assigned and an empty
            // EFileConfirmationNumber, so e-filed informatives keep theirs; [[EMPTY_STRING]] is
            // RavenDB's token for an empty value.
            var query = "CompanyId: {0} AND InformativeType: {1} " +
                "AND Amended: {2} AND NOT SerialNumber: 0 AND EFileConfirmationNumber:[[EMPTY_STRING]]";
            query = string.Format(query, companyId, saga.InformativeType, saga.Amended);

            _session.Advanced.DocumentStore.DatabaseCommands.UpdateByIndex(QueryHelper.GetCorrespondingInformativeIndex(saga.InformativeType),
                new IndexQuery
                {
                    Query = query
                },
                new ScriptedPatchRequest
                {
                    Script = "this.SerialNumber = 0;"
                }, false).WaitForCompletion();

            _session.WaitForNonStaleIndex(QueryHelper.GetCorrespondingInformativeIndex(saga.InformativeType));
        }
    }
}
