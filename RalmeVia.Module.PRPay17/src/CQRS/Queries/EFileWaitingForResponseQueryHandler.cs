/*
 * Returns, as a list of EFileProjection, every e-file in EfileStatusIndex whose status is anything
 * other than Completed or Rejected. The query carries no parameters, so the result depends only on
 * what the index holds when it runs. Matches are streamed one by one into the list rather than
 * read as a single query result.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class EFileWaitingForResponseQueryHandler : QueryHandler<EFileWaitingForResponseQuery, IList<EFileProjection>>
    {
        private readonly IDocumentSession _session;

        public EFileWaitingForResponseQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override IList<EFileProjection> Handle(EFileWaitingForResponseQuery query)
        {
            var eFiles = new List<EFileProjection>();
            // ProjectFromIndexFieldsInto builds each result from fields stored in the index, so
            // the full documents are not loaded.
            IRavenQueryable<EFileProjection> query1 = _session.Query<EFileProjection, EfileStatusIndex>()
                .Where(i => i.EFileStatus != "Completed" && i.EFileStatus != "Rejected")
                .ProjectFromIndexFieldsInto<EFileProjection>();
            // Stream reads every match through an enumerator, and the using block disposes it once
            // all matches are copied.
            using (var eFileStreams = _session.Advanced.Stream(query1))
            {
                while (eFileStreams.MoveNext())
                {
                    // With a projected stream, Current.Document holds the EFileProjection built
                    // from the index fields.
                    eFiles.Add(eFileStreams.Current.Document);
                }
            }

            return eFiles;
        }
    }
}
