/*
 * Returns every informative return stored for a company by querying
 * Informatives_InformativeReturnsIndex on the company id. The filter can be narrowed to one
 * InformativeType and further to amended returns, and the session's GetCollection then turns the
 * queryable into a list.
 */
using System.Collections.Generic;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Client;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class InformativesAllForCompanyQuery : IQuery
    {
        public string CompanyId { get; set; }
        public bool FilterByType { get; set; }
        public InformativeType InformativeType { get; set; }
        /// <summary>
        /// Amended has an effect only when FilterByType is also true.
        /// </summary>
        public bool Amended { get; set; }
    }

    public class InformativesAllForCompanyQueryHandler : QueryHandler<InformativesAllForCompanyQuery, List<InformativeReturnBase>>
    {
        private readonly IDocumentSession _session;

        public InformativesAllForCompanyQueryHandler(IDocumentSession session)
        {
            // The request cap is raised on the injected session before it is stored, so every
            // query run through this handler uses the higher limit.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override List<InformativeReturnBase> Handle(InformativesAllForCompanyQuery query)
        {
            var companyId = _session.GetStringId<Data.Entities.Company>(query.CompanyId);
            // When FilterByType and Amended are both true, the last If adds an Amended condition
            // to the type filter. With FilterByType false and Amended true, no extra clause is
            // added, so all types are returned, whether amended or not.
            var informativesQueryable =
                _session.Query<InformativeReturnBase, Informatives_InformativeReturnsIndex>()
                        .Where(x => x.CompanyId == companyId)
                        .If(query.FilterByType, x => x.Where(z => z.InformativeType == query.InformativeType))
                        .If(query.FilterByType && query.Amended, x => x.Where(z => z.InformativeType == query.InformativeType && z.Amended));

            return _session.GetCollection(informativesQueryable);
        }
    }
}
