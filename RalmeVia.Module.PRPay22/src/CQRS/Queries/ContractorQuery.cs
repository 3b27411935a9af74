/*
 * Loads one contractor by id through the Raven session, converting the given id with GetStringId
 * first.
 */
using simplyCQRS.Query;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class ContractorQuery : IQuery
    {
        public string ContractorId { get; set; }
    }

    public class ContractorQueryHandler : QueryHandler<ContractorQuery, Contractor>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public ContractorQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override Contractor Handle(ContractorQuery query)
        {
            // A null id yields a new, empty Contractor rather than null. An id with no stored
            // document makes Load return null.
            if (query.ContractorId != null)
                return _session.Load<Contractor>(_session.GetStringId<Contractor>(query.ContractorId));
            else
                return new Contractor();
        }
    }
}
