/*
 * Loads several Company documents in one call by their ids.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Query;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class CompanyAllByIdQuery : IQuery
    {
        public IEnumerable<string> CompanyIds { get; set; }
    }

    public class CompanyAllByIdQueryHandler : QueryHandler<CompanyAllByIdQuery, IEnumerable<Company>>
    {
        private readonly IDocumentSession _session;

        public CompanyAllByIdQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override IEnumerable<Company> Handle(CompanyAllByIdQuery query)
        {
            // RavenDB's multi-id Load returns an array in the order of the given ids, with null
            // for any id that has no document.
            return _session.Load<Company>(query.CompanyIds);
        }
    }
}
