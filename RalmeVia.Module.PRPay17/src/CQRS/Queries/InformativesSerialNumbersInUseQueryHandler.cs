/*
 * Collects the nonzero serial numbers already used by one company's informative returns of a
 * chosen type and amended state. Handle maps the query's InformativeType to a matching pair of
 * entity and index types and passes both to a single generic method. That method filters the index
 * and projects only the SerialNumber field. Types not listed in the switch give an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class InformativesSerialNumbersInUseQueryHandler : QueryHandler<InformativesSerialNumbersInUseQuery, List<long>>
    {
        private readonly IDocumentSession _session;

        public InformativesSerialNumbersInUseQueryHandler(IDocumentSession session)
        {
            // Lifts the session's per-session request cap to int.MaxValue, so a long run of
            // requests in this session does not hit RavenDB's request limit.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override List<long> Handle(InformativesSerialNumbersInUseQuery query)
        {
            string companyId = _session.GetStringId<Company>(query.CompanyId);
            // The Company must exist, since its Id is read in the filter.
            Company company = _session.Load<Company>(companyId);

            // Each case pairs an entity type with its own index type. For example, I480_7B queries
            // Informative4807B through I4807BIndex.
            switch (query.InformativeType)
            {
                case InformativeType.I480_6A: return AssignAndReturnUnassignedTotal<Informative4806A, I4806AIndex>(company, query.Amended);
                case InformativeType.I480_6B: return AssignAndReturnUnassignedTotal<Informative4806B, I4806BIndex>(company, query.Amended);
                case InformativeType.I480_6C: return AssignAndReturnUnassignedTotal<Informative4806C, I4806CIndex>(company, query.Amended);
                case InformativeType.I480_6D: return AssignAndReturnUnassignedTotal<Informative4806D, I4806DIndex>(company, query.Amended);
                case InformativeType.I480_7: return AssignAndReturnUnassignedTotal<Informative4807, I4807Index>(company, query.Amended);
                case InformativeType.I480_7A: return AssignAndReturnUnassignedTotal<Informative4807A, I4807AIndex>(company, query.Amended);
                case InformativeType.I480_7B: return AssignAndReturnUnassignedTotal<Informative4807B, I4807BIndex>(company, query.Amended);
                case InformativeType.I480_7C: return AssignAndReturnUnassignedTotal<Informative4807C, I4807CIndex>(company, query.Amended);
                case InformativeType.I480_7D: return AssignAndReturnUnassignedTotal<Informative4807D, I4807DIndex>(company, query.Amended);
                // Any other InformativeType value returns an empty list without querying.
                default: return new List<long>();
            }
        }

        /// <summary>
        /// The new() constraint on TIndex is required by Query&lt;TReturn, TIndex&gt;, which
        /// creates the index type itself.
        /// </summary>
        private List<long> AssignAndReturnUnassignedTotal<TReturn, TIndex>(Company company, bool amended)
            where TReturn : InformativeReturnBase
            where TIndex : Raven.Client.Indexes.AbstractIndexCreationTask, new()
        {
            // A SerialNumber of 0 is excluded, so returns without a number are not listed. Only
            // SerialNumber is projected, and GetCollection turns the projected query into the
            // List<long>.
            return _session.GetCollection(_session.Query<TReturn, TIndex>()
                .Where(x => x.CompanyId == company.Id && x.Amended == amended && x.SerialNumber != 0)
                .ProjectFromIndexFieldsInto<Projection>()
                .Select(x => x.SerialNumber));
        }

        /// <summary>
        /// Target shape for ProjectFromIndexFieldsInto. Its property name must match the
        /// SerialNumber field stored in each index.
        /// </summary>
        public class Projection
        {
            public long SerialNumber { get; set; }
        }
    }
}
