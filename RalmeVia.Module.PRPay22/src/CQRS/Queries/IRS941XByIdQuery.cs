/*
 * Loads a single IRS941X document by id. The incoming Id is passed through GetStringId before
 * Load, and the result is null when no document has that id.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS941XByIdQuery : IQuery
    {
        #region Properties

        public string Id { get; set; }

        #endregion Properties
    }

    public class IRS941XByIdQueryHandler : QueryHandler<IRS941XByIdQuery, IRS941X>
    {
        #region Constructors

        public IRS941XByIdQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        #endregion Constructors

        #region Methods

        public override IRS941X Handle(IRS941XByIdQuery query)
        {
            return _session.Load<IRS941X>(_session.GetStringId<IRS941X>(query.Id));
        }

        #endregion Methods

        #region Fields

        private readonly IDocumentSession _session;

        #endregion Fields
    }
}
