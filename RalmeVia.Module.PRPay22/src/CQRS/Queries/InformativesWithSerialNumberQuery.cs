/*
 * Returns the full informative return documents of one company that match the given type and
 * Amended flag and have a nonzero serial number. It uses the shared
 * Informatives_InformativeReturnsIndex, filtering on InformativeType, instead of one index per
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class InformativesWithSerialNumberQuery : IQuery
    {
        #region Properties

        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }

        #endregion Properties
    }

    public class InformativesWithSerialNumberQueryHandler : QueryHandler<InformativesWithSerialNumberQuery, List<InformativeReturnBase>>
    {
        private readonly IDocumentSession _session;

        public InformativesWithSerialNumberQueryHandler(IDocumentSession session)
        {
            // Lifts the per-session request cap on the injected session, which also affects any
            // other code that shares that session.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override List<InformativeReturnBase> Handle(InformativesWithSerialNumberQuery query)
        {
            var companyId = _session.GetStringId<Company>(query.CompanyId);

            var queryable = _session.Query<InformativeReturnBase, Informatives_InformativeReturnsIndex>()
                .Where(x => x.CompanyId == companyId
                && x.InformativeType == query.InformativeType
                && x.Amended == query.Amended
                && x.SerialNumber != 0);

            // No ordering is applied, so the documents arrive in whatever order GetCollection
            // yields them.
            return _session.GetCollection(queryable);
        }
    }
}
