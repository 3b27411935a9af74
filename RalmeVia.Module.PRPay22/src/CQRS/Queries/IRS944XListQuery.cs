/*
 * Lists every IRS944X entry of one company as list models, in the same way as the IRS943X list
 * handler. It uses IRS944XListIndex, waits up to five minutes for non-stale results, orders by
 * year and then creation time, and projects four fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS944;
using simplyCQRS.Query;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS944XListQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class IRS944XListQueryHandler : QueryHandler<IRS944XListQuery, List<IRS944XListModel>>
    {
        readonly IDocumentSession _session;

        public IRS944XListQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override List<IRS944XListModel> Handle(IRS944XListQuery query)
        {
            // The expanded id is the value that is compared against CompanyInformation_Id in the
            // index.
            var fullCompanyId = _session.GetStringId<Company>(query.CompanyId);

            // The wait covers the last write made through this store, so a newly saved entry is
            // listed. Within one year, entries appear in the order they were created.
            return (from x in _session
                .Query<IRS944XListIndex.Result, IRS944XListIndex>()
                .Customize(x => x.WaitForNonStaleResultsAsOfLastWrite(TimeSpan.FromMinutes(5)))
                .Where(x => x.CompanyInformation_Id == fullCompanyId)
                .OrderBy(x => x.Year)
                .ThenBy(x => x.CreatedOn)
                select new IRS944XListModel
                {
                    // The projection keeps the row's Id and copies AmendedDocumentId into
                    // AmendedId.
                    Id = x.Id,
                    Year = x.Year,
                    AmendedId = x.AmendedDocumentId,
                    Submitted = x.Submitted
                }).ToList();
        }
    }
}
