/*
 * Lists a company's IRS941X entries in ascending order of year, then quarter, then CreatedOn. Each
 * entry is mapped into an IRS941XListModel holding its id, quarter, year, amending document id and
 * submitted flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using simplyCQRS.Query;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS941XListQueryHandler : QueryHandler<IRS941XListQuery, List<IRS941XListModel>>
    {
        private readonly IDocumentSession _session;

        public IRS941XListQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override List<IRS941XListModel> Handle(IRS941XListQuery query)
        {
            string fullCompanyId = (_session.GetStringId<Company>(query.CompanyId));
            // Unlike the IRS940X list, the company is matched on CompanyInformation_Id and the
            // order is oldest first. The five-minute wait for non-stale results lets recent writes
            // appear.
            return _session.Query<IRS941XListIndex.Result, IRS941XListIndex>()
                .Customize(x => x.WaitForNonStaleResultsAsOfLastWrite(TimeSpan.FromMinutes(5)))
                .Where(x => x.CompanyInformation_Id == fullCompanyId)
                .OrderBy(x => x.Year)
                .ThenBy(x => x.Quarter)
                .ThenBy(x => x.CreatedOn)
                .Select(x => new IRS941XListModel { Id = x.Id, Quarter = x.Quarter, Year = x.Year, AmendedId = x.AmendedDocumentId, Submitted = x.Submitted }).ToList();
        }
    }
}
