/*
 * Looks up one contractor by SSN in the Contractor_Search index, narrowed to a company only when a
 * non-blank CompanyId is given.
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
    public class ContractorBySSNQuery : IQuery
    {
        public string SSN { get; set; }
        public string CompanyId { get; set; }
    }

    public class ContractorBySSNQueryHandler : QueryHandler<ContractorBySSNQuery, Contractor>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public ContractorBySSNQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override Contractor Handle(ContractorBySSNQuery query)
        {
            // An id that is only whitespace counts as blank, so the company filter is dropped
            // instead of matching an empty id.
            var ifCompanyIdIsNotEmpty = !string.IsNullOrWhiteSpace(query.CompanyId);
            var companyId = ifCompanyIdIsNotEmpty ? _session.GetStringId<Company>(query.CompanyId) : string.Empty;
            var contractors = _session
                                .Query<Contractor_Search.Result, Contractor_Search>()
                                .Where(x => x.SSN == query.SSN)
                                .If(ifCompanyIdIsNotEmpty, q => q.Where(x => x.CompanyId == companyId))
                                .As<Contractor>();

            // Returns null when no contractor has that SSN. Without a company filter, if
            // contractors in several companies share the SSN, which one is returned is not fixed.
            return contractors.FirstOrDefault();
        }
    }
}
