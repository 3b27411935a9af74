/*
 * Lists every IRS943X entry of one company as lightweight list models. The handler expands the
 * company id, queries IRS943XListIndex and waits for the index to catch up. It then sorts the
 * entries and projects only the id, year, amended-document id and submitted flag.
 */
using System;
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS943;
using simplyCQRS.Query;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Data;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class IRS943XListQuery : IQuery
    {
        public string CompanyId { get; set; }
    }

    public class IRS943XListQueryHandler : QueryHandler<IRS943XListQuery, List<IRS943XListModel>>
    {
        readonly IDocumentSession _session;

        public IRS943XListQueryHandler(IDocumentSession session)
        {
            this._session = session;
        }

        public override List<IRS943XListModel> Handle(IRS943XListQuery query)
        {
            // GetStringId turns the incoming CompanyId into the form that is compared against the
            // index's CompanyInformation_Id field.
            var fullCompanyId = _session.GetStringId<Company>(query.CompanyId);

            // The Customize call waits until the index has processed this store's last write, so
            // an entry saved just before still shows up. Raven stops waiting after five minutes
            // with a timeout error. Rows are ordered by year, then by creation time, so
            // earlier-created entries come first within a year.
            return _session
                .Query<IRS943XListIndex.Result, IRS943XListIndex>()
                .Customize(x => x.WaitForNonStaleResultsAsOfLastWrite(TimeSpan.FromMinutes(5)))
                .Where(x => x.CompanyInformation_Id == fullCompanyId)
                .OrderBy(x => x.Year)
                .ThenBy(x => x.CreatedOn)
                .Select(x => new IRS943XListModel
                {
                    Id = x.Id,
                    Year = x.Year,
                    AmendedId = x.AmendedDocumentId,
                    Submitted = x.Submitted
                }).ToList();
        }
    }
}
