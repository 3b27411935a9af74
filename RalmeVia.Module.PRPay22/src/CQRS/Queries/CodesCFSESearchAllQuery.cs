/*
 * Reads all CodesCFSE documents from CodesCFSEIndex on the injected session, after first waiting
 * for the index to become current.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class CodesCFSESearchAllQuery : IQuery
    {
        public CodesCFSESearchAllQuery()
        {
            
        }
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
            var list = new List<CodesCFSE>();

            // This zero-result query only waits until the index covers writes made before now, so
            // the stream below sees them.
            _session.Query<CodesCFSE, CodesCFSEIndex>().Customize(c => c.WaitForNonStaleResultsAsOfNow()).Take(0).ToList();
            // Streaming walks the full result set instead of a single server page.
            using (var stream = _session.Advanced.Stream(_session.Query<CodesCFSE, CodesCFSEIndex>()))
            {
                while (stream.MoveNext())
                {
                    list.Add(stream.Current.Document);
                }
            }

            // The list is empty when no codes exist.
            return list;
        }
    }
}
