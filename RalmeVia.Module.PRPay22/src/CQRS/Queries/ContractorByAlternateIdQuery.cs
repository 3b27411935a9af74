/*
 * Finds a single contractor by alternate id through the Contractor_Search index. The search is
 * narrowed to one company only when a CompanyId is supplied, and otherwise spans all companies.
 */
using simplyCQRS.Query;
using System.Linq;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay22.Data;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class ContractorByAlternateIdQuery : IQuery
    {
        public string AlternateId { get; set; }
        public string CompanyId { get; set; }
    }

    public class ContractorByAlternateIdQueryHandler : QueryHandler<ContractorByAlternateIdQuery, Contractor>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public ContractorByAlternateIdQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override Contractor Handle(ContractorByAlternateIdQuery query)
        {
            var ifCompanyIdIsNotEmpty = !string.IsNullOrWhiteSpace(query.CompanyId);
            // The index's CompanyId is compared against the id returned by GetStringId, not the
            // raw input. The conversion is skipped when the input is null or whitespace.
            var companyId = ifCompanyIdIsNotEmpty ? _session.GetStringId<Company>(query.CompanyId) : string.Empty;
            var contractors = _session
                                .Query<Contractor_Search.Result, Contractor_Search>()
                                .Where(x => x.AlternateId == query.AlternateId)
                                .If(ifCompanyIdIsNotEmpty, q => q.Where(x => x.CompanyId == companyId))
                                .As<Contractor>();

            // Returns null when nothing matches. When several contractors match, no ordering is
            // applied, so the one returned is not fixed.
            return contractors.FirstOrDefault();
        }
    }
}
