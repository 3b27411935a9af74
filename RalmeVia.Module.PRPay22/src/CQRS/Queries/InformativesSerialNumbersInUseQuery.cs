/*
 * Returns the serial numbers already in use by one company's informative returns of a single type
 * and amended flag, sorted ascending. Handle maps the requested InformativeType to its matching
 * entity class and index, then runs one generic query through AssignAndReturnUnassignedTotal.
 */
using System.Collections.Generic;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Client;
using Raven.Client.Indexes;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class InformativesSerialNumbersInUseQuery : IQuery
    {
        #region Properties

        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }

        #endregion Properties
    }

    public class InformativesSerialNumbersInUseQueryHandler : QueryHandler<InformativesSerialNumbersInUseQuery, List<long>>
    {
        private readonly IDocumentSession _session;

        public InformativesSerialNumbersInUseQueryHandler(IDocumentSession session)
        {
            // Raises the session's request cap to its maximum, so this handler's reads are not
            // stopped by the client's default limit. This changes the injected session itself, so
            // the raised limit also holds for any other code that uses the same session.
            session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
            _session = session;
        }

        public override List<long> Handle(InformativesSerialNumbersInUseQuery query)
        {
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            // The company document must exist, because the helper reads company.Id from it.
            var company = _session.Load<Company>(companyId);

            // Each case pairs a return type with its own index. A type with no case here, such as
            // a newly added enum value, gets an empty list.
            switch (query.InformativeType)
            {
                case InformativeType.I480_6A:
                    return AssignAndReturnUnassignedTotal<Informative4806A, I4806AIndex>(company, query.Amended);

                case InformativeType.I480_6B:
                    return AssignAndReturnUnassignedTotal<Informative4806B, I4806BIndex>(company, query.Amended);

                case InformativeType.I480_6C:
                    return AssignAndReturnUnassignedTotal<Informative4806C, I4806CIndex>(company, query.Amended);

                case InformativeType.I480_6D:
                    return AssignAndReturnUnassignedTotal<Informative4806D, I4806DIndex>(company, query.Amended);

                case InformativeType.I480_6G:
                    return AssignAndReturnUnassignedTotal<Informative4806G, I4806GIndex>(company, query.Amended);

                case InformativeType.I480_6SP:
                    return AssignAndReturnUnassignedTotal<Informative4806SP, I4806SPIndex>(company, query.Amended);

                case InformativeType.I480_7:
                    return AssignAndReturnUnassignedTotal<Informative4807, I4807Index>(company, query.Amended);

                case InformativeType.I480_7A:
                    return AssignAndReturnUnassignedTotal<Informative4807A, I4807AIndex>(company, query.Amended);

                case InformativeType.I480_7B:
                    return AssignAndReturnUnassignedTotal<Informative4807B, I4807BIndex>(company, query.Amended);

                case InformativeType.I480_7C:
                    return AssignAndReturnUnassignedTotal<Informative4807C, I4807CIndex>(company, query.Amended);

                case InformativeType.I480_7D:
                    return AssignAndReturnUnassignedTotal<Informative4807D, I4807DIndex>(company, query.Amended);

                case InformativeType.I480_7E:
                    return AssignAndReturnUnassignedTotal<Informative4807E, I4807EIndex>(company, query.Amended);

                case InformativeType.I480_7F:
                    return AssignAndReturnUnassignedTotal<Informative4807F, I4807FIndex>(company, query.Amended);

                case InformativeType.I480_7G:
                    return AssignAndReturnUnassignedTotal<Informative4807G, I4807GIndex>(company, query.Amended);

                default:
                    return new List<long>();
            }
        }

        /// <summary>
        /// Despite its name, this method only reads. It queries TIndex for TReturn documents that
        /// belong to the company, have the given Amended flag and have a nonzero serial number, and
        /// returns those serial numbers.
        /// </summary>
        private List<long> AssignAndReturnUnassignedTotal<TReturn, TIndex>(Company company, bool amended)
            where TReturn : InformativeReturnBase
            where TIndex : AbstractIndexCreationTask, new()
        {
            var queryable = _session.Query<TReturn, TIndex>()
            .Where(x => x.CompanyId == company.Id && x.Amended == amended && x.SerialNumber != 0);

            // Each hit is projected into Projection, and only SerialNumber is kept, so plain
            // numbers come back rather than whole returns. The numbers are ascending with no
            // Distinct, so stored serials 7, 3 and 3 come back as 3, 3, 7.
            var queryProjectable = queryable
                .OrderBy(x => x.SerialNumber)
                .ProjectFromIndexFieldsInto<Projection>()
                .Select(x => x.SerialNumber);

            return _session.GetCollection(queryProjectable);
        }

        /// <summary>
        /// This is the shape the index hits are projected into. Its property name has to match the
        /// index field SerialNumber for the value to be filled.
        /// </summary>
        public class Projection
        {
            #region Properties

            public long SerialNumber { get; set; }

            #endregion Properties
        }
    }
}
