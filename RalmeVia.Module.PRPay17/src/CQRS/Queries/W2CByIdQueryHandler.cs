/*
 * Loads a single W2C straight from the session by its document id, with no index involved; Load
 * returns null when no document has that id.
 */
using System.ServiceModel;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using simplyCQRS.Query;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class W2CByIdQuery : IQuery
    {
        /// <summary>
        /// Passed to Load unchanged as the full document id, with no GetStringId conversion.
        /// </summary>
        public string Id { get; set; }
    }

    public class W2CByIdQueryHandler : QueryHandler<W2CByIdQuery, W2C>
    {
        private readonly IDocumentSession _session;

        public W2CByIdQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override W2C Handle(W2CByIdQuery query)
        {
            #region Load W2/W2Cs
            return _session.Load<W2C>(query.Id);            
            #endregion
        }
    }
}
