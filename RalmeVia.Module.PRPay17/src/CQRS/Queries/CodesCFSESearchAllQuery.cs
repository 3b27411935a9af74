using System.Collections.Generic;
using System.Linq;
using simplyCQRS;
using simplyCQRS.Query;
using RalmeVia.Data;
using Raven.Client;
using Raven.Abstractions.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class CodesCFSESearchAllQuery : IQuery
    {

    }

    public class CodesCFSESearchAllQueryHandler : QueryHandler<CodesCFSESearchAllQuery, List<CodesCFSE>>
    {
        private readonly IDocumentSession _session;

        public CodesCFSESearchAllQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override List<CodesCFSE> Handle(CodesCFSESearchAllQuery query)
        {
            var econFamList = new List<CodesCFSE>();

            _session.Query<CodesCFSE, CodesCFSEIndex>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Take(0)
                .ToList();

            var result = _session.Query<CodesCFSE, CodesCFSEIndex>();

            // Streaming returns every code, without the page limit a normal query has; a plain query
            // first waits for the index to catch up with writes made before it.
            using (var enumerator = _session.Advanced.Stream(result))
            {
                while (enumerator.MoveNext())
                    econFamList.Add(enumerator.Current.Document);
            }

            return econFamList;
        }
    }
}
