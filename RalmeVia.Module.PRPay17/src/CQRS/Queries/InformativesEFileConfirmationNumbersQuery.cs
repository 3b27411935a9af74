/*
 * Gathers the distinct e-file confirmation numbers already used by a company's informative returns
 * of one type. The handler loads the company document and queries the returns index by company and
 * type. It can filter on the amended flag, then projects just the confirmation numbers and drops
 * the blank ones.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities.Informatives;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class InformativesEFileConfirmationNumbersQuery : IQuery
    {
        public string CompanyId{ get; set; }
        public InformativeType InformativeType { get; set; }

        public bool Amended { get; set; }
        public bool FilterByAmended { get; set; }

        public class Result
        {
            public List<string> ConfirmationNumbers { get; set; }
        }
    }

    public class InformativesEFileConfirmationNumbersQueryHandler :
        QueryHandler<InformativesEFileConfirmationNumbersQuery,
            InformativesEFileConfirmationNumbersQuery.Result>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public InformativesEFileConfirmationNumbersQueryHandler(
            Raven.Client.IDocumentSession session)
        {
            _session = session;
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override InformativesEFileConfirmationNumbersQuery.Result
            Handle(InformativesEFileConfirmationNumbersQuery query)
        {
            // The company is loaded and its Id is used in the filter, so the query compares
            // against the id the stored Company document carries.
            var companyId = _session.GetStringId<Data.Entities.Company>(query.CompanyId);
            var loadCompany = _session.Load<Data.Entities.Company>(companyId);

            List<string> eFileIds = _session
                .Query<InformativeReturnBase, Informatives_InformativeReturnsIndex>()
                .Customize(c =>
                {
                    // Results are neither cached nor tracked, so this read-only projection adds
                    // nothing to the session's change tracking.
                    c.NoCaching().NoTracking();
                })
                .Where(
                    x =>
                        x.CompanyId == loadCompany.Id &&
                        x.InformativeType == query.InformativeType)
            .If(query.FilterByAmended, i => i.Where(x => x.Amended == query.Amended))
            .Select(x => x.EFileConfirmationNumber)
            .Distinct().ToList().Where(x => !string.IsNullOrWhiteSpace(x)).ToList();


            return new InformativesEFileConfirmationNumbersQuery.Result
            {
                ConfirmationNumbers = eFileIds
            };
        }
        
        
    }
}
