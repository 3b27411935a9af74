/*
 * Collects the distinct, non-blank e-file confirmation numbers found on a company's informative
 * returns of one InformativeType. The amended flag can optionally narrow the results. The handler
 * loads the Company document, runs an untracked, uncached projection over
 * Informatives_InformativeReturnsIndex, and wraps the list in the nested Result type.
 */
using System.Linq;
using System.Collections.Generic;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Indexes;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class InformativesEFileConfirmationNumbersQuery : IQuery
    {
        public class Result
        {
            public List<string> ConfirmationNumbers { get; set; }
        }

        public string CompanyId { get; set; }
        public InformativeType InformativeType { get; set; }
        public bool Amended { get; set; }
        /// <summary>
        /// When FilterByAmended is false, Amended is ignored and both amended and non-amended
        /// returns are included.
        /// </summary>
        public bool FilterByAmended { get; set; }
    }

    public class InformativesEFileConfirmationNumbersQueryHandler : QueryHandler<InformativesEFileConfirmationNumbersQuery, InformativesEFileConfirmationNumbersQuery.Result>
    {
        private readonly IDocumentSession _session;

        public InformativesEFileConfirmationNumbersQueryHandler(IDocumentSession session)
        {
            _session = session;
            _session.Advanced.MaxNumberOfRequestsPerSession = int.MaxValue;
        }

        public override InformativesEFileConfirmationNumbersQuery.Result Handle(InformativesEFileConfirmationNumbersQuery query)
        {
            var companyId = _session.GetStringId<Company>(query.CompanyId);
            // The filter below reads company.Id, so if Load finds no document and returns null,
            // building the query throws a NullReferenceException.
            var company = _session.Load<Company>(companyId);

            // NoCaching and NoTracking keep results out of the session's HTTP cache and out of
            // change tracking, since only strings are read. The projection and Distinct run on the
            // server, and the first ToList executes the query. The blank filter then runs in
            // memory after de-duplication, so a server result of "A", "", null becomes "A".
            var informatives = _session.Query<InformativeReturnBase, Informatives_InformativeReturnsIndex>()
                                          .Customize(c =>
                                                     {
                                                         c.NoCaching();
                                                         c.NoTracking();
                                                     })
                                          .Where(x => x.CompanyId == company.Id && x.InformativeType == query.InformativeType)
                                          .If(query.FilterByAmended, q => q.Where(i => i.Amended == query.Amended))
                                          .Select(x => x.EFileConfirmationNumber)
                                          .Distinct()
                                          .ToList()
                                          .Where(x => !string.IsNullOrWhiteSpace(x))
                                          .ToList();


            return new InformativesEFileConfirmationNumbersQuery.Result
            {
                ConfirmationNumbers = informatives
            };
        }
    }
}
