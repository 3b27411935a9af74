/*
 * Loads the Payment documents of one company and one InformativeType whose PayDate lies within an
 * inclusive range. The handler turns a numeric company id into its full string id and builds a
 * Payment_Search query. It then streams that query, adding each document to a list, so the result
 * is not cut off at the server's page size.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Raven.Abstractions.Data;
using simplyCQRS;
using simplyCQRS.Query;
using simplyCQRS.Command;
using simplyCQRS.Logging;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Data;
using RalmeVia.Utils.Diagnostics;
using RalmeVia.Module.PRPay17.Data.Entities;
using Raven.Client;
using Raven.Client.Linq;
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class PaymentsFromCompanyIdByPayDateFromToQuery : IQuery
    {
        public string CompanyId { get; set; }
        public DateTime PayDateFrom { get; set; }
        public DateTime PayDateTo { get; set; }
        public InformativeType InformativeTypeId { get; set; }
    }

    public class PaymentsFromCompanyIdByPayDateFromToQueryHandler: QueryHandler<PaymentsFromCompanyIdByPayDateFromToQuery, List<Payment>>
    {
        readonly IDocumentSession _session;

        public PaymentsFromCompanyIdByPayDateFromToQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override List<Payment> Handle(PaymentsFromCompanyIdByPayDateFromToQuery query)
        {
            var result = new List<Payment>();
            var fullCompanyId = query.CompanyId;
            int id;
            // A numeric id such as "5" is expanded through GetStringId<Company>; non-numeric ids
            // are matched as they are.
            if (int.TryParse(query.CompanyId, out id)) fullCompanyId = _session.GetStringId<Company>(id);
            RavenQueryStatistics stats;
            var q = _session.Query<Payment, Payment_Search>()
                .Where(x => x.CompanyId == fullCompanyId && x.InformativeTypeId == query.InformativeTypeId && x.PayDate >= query.PayDateFrom && x.PayDate <= query.PayDateTo)
                .Customize(c => c.WaitForNonStaleResults())
                .Statistics(out stats);
            // Streaming yields matches one at a time. The using block disposes the enumerator, so
            // the open stream is released even if reading fails part way.
            using (var enumerator = _session.Advanced.Stream(q))
            {
                while (enumerator.MoveNext())
                {
                    result.Add(enumerator.Current.Document);
                }
            }

            return result;
        }
    }
}
