/*
 * Lists e-file status projections from EfileStatusIndex by streaming every matching index entry
 * into a list. A null or blank CompanyId applies no company filter, so entries for all companies
 * are returned.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using simplyCQRS.Query;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{

    public class EfileStatusQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class EfileStatusQueryHandler: QueryHandler<EfileStatusQuery, List<EFileProjection>>
    {
        private readonly IDocumentSession _session;

        public EfileStatusQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override List<EFileProjection> Handle(EfileStatusQuery query)
        {
            // Fields are read from the index's stored values into EFileProjection rather than from
            // the source documents.
            var efileQuery = _session.Query<EFileProjection, EfileStatusIndex>()
                .If(!string.IsNullOrWhiteSpace(query.CompanyId), e => e.Where(x => x.CompanyId == query.CompanyId))
                .ProjectFromIndexFieldsInto<EFileProjection>();

            var results = new List<EFileProjection>();
            // Streaming reads every match, so the list is not cut off at the page size limit of an
            // ordinary query.
            using (var enumerator = _session.Advanced.Stream(efileQuery))
            {
                while (enumerator.MoveNext())
                    results.Add(enumerator.Current.Document);
            }
            return results;
        }
    }

}
