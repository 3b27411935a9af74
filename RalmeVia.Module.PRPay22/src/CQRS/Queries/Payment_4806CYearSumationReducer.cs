/*
 * Reads the rows of the Payment_4806CYearSumationReducer map-reduce index for one company whose
 * PayDate lies between two inclusive bounds. The handler resolves the company id, filters the
 * index rows and returns them as a list, in the same way as the PRPay17 reducer query.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Raven.Abstractions.Data;
using simplyCQRS;
using simplyCQRS.Query;
using simplyCQRS.Command;
using RalmeVia.Module.PRPay22.Data.Reducers;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class Payment_4806CYearSumationReducerQuery : IQuery
    {
        public string CompanyId { get; set; }
        public DateTime PayDateFrom { get; set; }
        public DateTime PayDateTo { get; set; }
    }

    public class Payment_4806CYearSumationReducerQueryHandler : QueryHandler<Payment_4806CYearSumationReducerQuery, List<Payment_4806CYearSumationReducer.Result>>
    {
        readonly IDocumentSession _session;

        public Payment_4806CYearSumationReducerQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override List<Payment_4806CYearSumationReducer.Result> Handle(Payment_4806CYearSumationReducerQuery query)
        {
            var fullCompanyId = query.CompanyId;
            int id;
            // Numeric ids such as "5" are expanded to the Company's full string id by the session
            // conventions; other values pass through unchanged.
            if (int.TryParse(query.CompanyId, out id)) fullCompanyId = _session.GetStringId<Company>(id);
            // WaitForNonStaleResults makes the query wait until the reduce index is up to date
            // before the rows are read.
            var q = _session.Query<Payment_4806CYearSumationReducer.Result, Payment_4806CYearSumationReducer>()
                .Where(x => x.CompanyId == fullCompanyId && x.PayDate >= query.PayDateFrom && x.PayDate <= query.PayDateTo)
                .Customize(c => c.WaitForNonStaleResults());

            return q.ToList();
        }
    }
}
