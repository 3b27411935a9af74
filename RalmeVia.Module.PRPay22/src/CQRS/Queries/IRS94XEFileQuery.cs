/*
 * Collects every e-file projection whose status is still pending, meaning anything other than
 * Completed or Rejected, by reading EfileStatusIndex.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// Takes no parameters; sending it always asks for the full set of pending e-files.
    /// </summary>
    public class EFileWaitingForResponseQuery : IQuery
    {
        #region Construction

        public EFileWaitingForResponseQuery()
        {
        }

        #endregion Construction
    }

    public class EFileWaitingForResponseQueryHandler : QueryHandler<EFileWaitingForResponseQuery, IList<EFileProjection>>
    {
        #region Constructors

        public EFileWaitingForResponseQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        #endregion Constructors

        #region Methods

        public override IList<EFileProjection> Handle(EFileWaitingForResponseQuery query)
        {
            var results = new List<EFileProjection>();

            // The status test uses exact string comparisons, so a status spelled any other way
            // counts as pending. Projecting from the index fields shapes each hit as an
            // EFileProjection.
            var queryable = _session.Query<EFileProjection, EfileStatusIndex>()
            .Where(i => i.EFileStatus != "Completed" && i.EFileStatus != "Rejected")
            .ProjectFromIndexFieldsInto<EFileProjection>();

            // Streaming walks every match without the normal query page size, so the list is
            // complete however many e-files are waiting. The stream is disposed once all items are
            // copied.
            using (var stream = _session.Advanced.Stream(queryable))
            {
                while (stream.MoveNext())
                {
                    results.Add(stream.Current.Document);
                }
            }

            return results;
        }

        #endregion Methods

        #region Fields

        private readonly IDocumentSession _session;

        #endregion Fields
    }
}
