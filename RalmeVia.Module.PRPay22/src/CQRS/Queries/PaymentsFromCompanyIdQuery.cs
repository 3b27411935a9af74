/*
 * Loads payments, or rows of the Payment_4806ABYearSumationReducer index, for one company from
 * RavenDB. Each handler accepts either a full company document id or a bare number, and it turns a
 * number into the Company id with GetStringId before querying. The first two handlers query the
 * Payment_Search index and read the matches through a stream into a list. The third runs an
 * ordinary query against the reducer index. All three wait for non-stale index results before
 * reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Data;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    /// <summary>
    /// CompanyId may be a full id or a bare number; InformativeType.All means no type filter.
    /// </summary>
    public class PaymentsFromCompanyIdQuery : IQuery
    {
        public string CompanyId { get; set; }
        public InformativeType InformativeTypeId { get; set; }
    }

    public class PaymentsFromCompanyIdQueryHandler : QueryHandler<PaymentsFromCompanyIdQuery, List<Payment>>
    {
        readonly IDocumentSession _session;

        public PaymentsFromCompanyIdQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override List<Payment> Handle(PaymentsFromCompanyIdQuery query)
        {
            var payments = new List<Payment>();
            // A numeric CompanyId such as "42" is replaced by the Company document id for 42; any
            // other text is used unchanged as the id.
            var fullCompanyId = query.CompanyId;
            int intCompanyId;
            if (Int32.TryParse(query.CompanyId, out intCompanyId))
            {
                fullCompanyId = _session.GetStringId<Company>(intCompanyId);
            }


            RavenQueryStatistics stats;
            // The two branches differ only in the type filter: All matches every payment of the
            // company, and any other value matches that type alone.
            var paymentsQuery = query.InformativeTypeId == InformativeType.All
                ? _session.Query<Payment, Payment_Search>()
                    .Where(x => x.CompanyId == fullCompanyId)
                    .Customize(c => c.WaitForNonStaleResults())
                    .Statistics(out stats)
                : _session.Query<Payment, Payment_Search>()
                    .Where(x => x.CompanyId == fullCompanyId
                                && x.InformativeTypeId == query.InformativeTypeId)
                    .Customize(c => c.WaitForNonStaleResults())
                    .Statistics(out stats);

            // Streaming reads every match in one pass instead of through paged query results; each
            // item wraps its Payment in the Document property.
            using (var enumerator = _session.Advanced.Stream(paymentsQuery))
            {
                while (enumerator.MoveNext())
                {
                    // Null stream items are skipped, so the list holds only documents.
                    if (enumerator.Current != null)
                    {
                        payments.Add(enumerator.Current.Document);
                    }
                }
            }

            return payments;
        }
    }

    /// <summary>
    /// Both PayDate bounds are inclusive, and InformativeTypeId is always compared for equality,
    /// with no special case for All.
    /// </summary>
    public class PaymentsFromCompanyIdByPayDateFromToQuery : IQuery
    {
        public string CompanyId { get; set; }
        public DateTime PayDateFrom { get; set; }
        public DateTime PayDateTo { get; set; }
        public InformativeType InformativeTypeId { get; set; }
    }

    public class PaymentsFromCompanyIdByPayDateFromToQueryHandler : QueryHandler<PaymentsFromCompanyIdByPayDateFromToQuery, List<Payment>>
    {
        readonly IDocumentSession _session;

        public PaymentsFromCompanyIdByPayDateFromToQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override List<Payment> Handle(PaymentsFromCompanyIdByPayDateFromToQuery query)
        {
            var payments = new List<Payment>();
            var fullCompanyId = query.CompanyId;
            int intCompanyId;
            if (Int32.TryParse(query.CompanyId, out intCompanyId))
            {
                fullCompanyId = _session.GetStringId<Company>(intCompanyId);
            }

            RavenQueryStatistics stats;
            // Because PayDate is compared with the full DateTime, a PayDateTo at midnight leaves
            // out payments made later that same day.
            var paymentsQuery = _session.Query<Payment, Payment_Search>()
                    .Where(x => x.CompanyId == fullCompanyId
                                && x.InformativeTypeId == query.InformativeTypeId
                                && x.PayDate >= query.PayDateFrom
                                && x.PayDate <= query.PayDateTo)
                    .Customize(c => c.WaitForNonStaleResults())
                    .Statistics(out stats);


            using (var enumerator = _session.Advanced.Stream(paymentsQuery))
            {
                while (enumerator.MoveNext())
                {
                    // This loop adds every stream item as it comes, without the null check used in
                    // the handler above.
                    payments.Add(enumerator.Current.Document);
                }
            }

            return payments;
        }
    }


    /// <summary>
    /// Selects rows of the Payment_4806ABYearSumationReducer index for one company within an
    /// inclusive PayDate range.
    /// </summary>
    public class Payment_4806ABYearSumationReducerQuery : IQuery
    {
        public string CompanyId { get; set; }
        public DateTime PayDateFrom { get; set; }
        public DateTime PayDateTo { get; set; }
    }

    public class Payment_4806ABYearSumationReducerQueryHandler : QueryHandler<Payment_4806ABYearSumationReducerQuery, List<PRPay22.Data.Reducers.Payment_4806ABYearSumationReducer.Result>>
    {
        readonly IDocumentSession _session;
        public Payment_4806ABYearSumationReducerQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override List<PRPay22.Data.Reducers.Payment_4806ABYearSumationReducer.Result> Handle(Payment_4806ABYearSumationReducerQuery query)
        {
            var fullCompanyId = query.CompanyId;
            int intCompanyId;
            if (Int32.TryParse(query.CompanyId, out intCompanyId))
            {
                fullCompanyId = _session.GetStringId<Company>(intCompanyId);
            }

            // The filter applies to the index's result rows, not to Payment documents, and the
            // rows are read with an ordinary ToList query rather than a stream.
            return _session.Query<PRPay22.Data.Reducers.Payment_4806ABYearSumationReducer.Result, PRPay22.Data.Reducers.Payment_4806ABYearSumationReducer>()
                .Where(x => x.CompanyId == fullCompanyId
                            && x.PayDate >= query.PayDateFrom
                            && x.PayDate <= query.PayDateTo)
                .Customize(c => c.WaitForNonStaleResults())
                .ToList();
        }
    }
}
