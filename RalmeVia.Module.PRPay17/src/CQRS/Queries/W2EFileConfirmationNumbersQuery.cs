/*
 * Collects, for one company, the distinct non-blank e-file confirmation numbers on its W2 forms
 * and, separately, on its W2C forms. The query carries only the company id. The handler resolves
 * that id through the injected document session, then runs one indexed query per form type to fill
 * the two lists of Result.
 */
using simplyCQRS.Query;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using Raven.Client;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class W2EFileConfirmationNumbersQuery : IQuery
    {
        #region Properties

        public string CompanyId { get; set; }

        #endregion

        #region Classes

        public class Result
        {
            #region Properties

            public List<string> W2ConfirmationNumbers { get; set; }

            public List<string> W2CConfirmationNumbers { get; set; }

            #endregion
        }

        #endregion
    }

    public class W2EFileConfirmationNumbersQueryHandler : QueryHandler<W2EFileConfirmationNumbersQuery, W2EFileConfirmationNumbersQuery.Result>
    {
        #region Fields

        private readonly IDocumentSession _session;

        #endregion

        #region Constructor

        public W2EFileConfirmationNumbersQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        #endregion

        #region General

        public override W2EFileConfirmationNumbersQuery.Result Handle(W2EFileConfirmationNumbersQuery query)
        {
            // Both queries below compare against this converted id, not the raw value the caller
            // passed in.
            var companyId = _session.GetStringId<Company>(query.CompanyId);

            var result = new W2EFileConfirmationNumbersQuery.Result();
            
            // Distinct runs in the index query, and blanks are dropped in memory afterwards, so
            // the values A1, A1, empty and null come back as just A1.
            result.W2ConfirmationNumbers = _session.Query<W2, W2Index>()
                .Where(x => x.CompanyId == companyId)
                .Select(x => x.EFileConfirmationNumber)
                .Distinct()
                .ToList()
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .ToList();

            // This list is built the same way as the W2 list, so a number found on both form types
            // appears in both lists.
            result.W2CConfirmationNumbers = _session.Query<W2C, W2CIndex>()
                .Where(x => x.CompanyId == companyId)
                .Select(x => x.EFileConfirmationNumber)
                .Distinct()
                .ToList()
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .ToList();
            
            return result;
        }

        #endregion
    }
}
