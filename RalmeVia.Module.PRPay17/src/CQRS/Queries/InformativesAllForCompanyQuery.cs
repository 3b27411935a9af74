/*
 * Loads every informative return of one company from Informatives_InformativeReturnsIndex. The
 * list can be narrowed to one InformativeType and, within that type, to amended returns. The
 * handler builds the filtered query and passes it to the session's GetCollection to produce the
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class InformativesAllForCompanyQuery : simplyCQRS.Query.IQuery
    {
        public string CompanyId { get; set; }
        public bool FilterByType { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }
    }

    public class InformativesAllForCompanyQueryHandler : simplyCQRS.Query.QueryHandler<InformativesAllForCompanyQuery, List<InformativeReturnBase>>
    {
        private readonly IDocumentSession _session;

        public InformativesAllForCompanyQueryHandler(IDocumentSession session)
        {
            // Raises the request cap on the injected session object itself, so the higher limit
            // also applies to anything else that shares this session.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override List<InformativeReturnBase> Handle(InformativesAllForCompanyQuery query)
        {
            string companyId = _session.GetStringId<Data.Entities.Company>(query.CompanyId);

            IRavenQueryable<InformativeReturnBase> result = _session
                .Query<InformativeReturnBase, Informatives_InformativeReturnsIndex>()
                .Where(x => x.CompanyId == companyId)
                .If(query.FilterByType,
                    x => x.Where(z => z.InformativeType == query.InformativeType))
                .If(query.FilterByType && query.Amended,  
                    x => x.Where(z => z.InformativeType == query.InformativeType && z.Amended));

            return _session.GetCollection(result);
        }
    }
}
