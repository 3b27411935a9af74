/*
 * Reads result rows of the Payment_4807CYearSumationReducer index for one company within a
 * pay-date window. The handler accepts CompanyId as a bare number, which it expands with
 * GetStringId for Company, or as any other value, which it uses unchanged. It then filters the
 * index rows on company and both dates and returns all matches as a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Reducers;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// The company's 4807C yearly total rows whose PayDate falls within both bounds (inclusive).
    /// </summary>
    public class Payment_4807CYearSumationReducerQuery : IQuery
    {
        public string CompanyId { get; set; }
        public DateTime PayDateFrom { get; set; }
        public DateTime PayDateTo { get; set; }
    }

    public class Payment_4807CYearSumationReducerQueryHandler : QueryHandler<Payment_4807CYearSumationReducerQuery, List<Payment_4807CYearSumationReducer.Result>>
    {
        readonly IDocumentSession _session;

        public Payment_4807CYearSumationReducerQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override List<Payment_4807CYearSumationReducer.Result> Handle(Payment_4807CYearSumationReducerQuery query)
        {
            var fullCompanyId = query.CompanyId;
            int id;
            // For example, "12" parses and is expanded, while a value that does not parse as an
            // int is compared as is.
            if (int.TryParse(query.CompanyId, out id)) fullCompanyId = _session.GetStringId<Company>(id);
            // The query does not wait for the index, so rows from payments saved just before the
            // call may be missing.
            return _session.Query<Payment_4807CYearSumationReducer.Result, Payment_4807CYearSumationReducer>()
                .Where(x => x.CompanyId == fullCompanyId && x.PayDate >= query.PayDateFrom && x.PayDate <= query.PayDateTo)
                .ToList();
        }
    }
}
