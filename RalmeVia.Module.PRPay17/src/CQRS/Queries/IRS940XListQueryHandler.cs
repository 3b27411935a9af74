/*
 * Lists a company's IRS940X entries, newest CreatedOn first. Each entry is mapped into an
 * IRS940XListModel holding its id, year, amending document id and submitted flag.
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
    public class IRS940XListQueryHandler : QueryHandler<IRS940XListQuery, List<IRS940XListModel>>
    {
        private readonly IDocumentSession _session;

        public IRS940XListQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override List<IRS940XListModel> Handle(IRS940XListQuery query)
        {
            string fullCompanyId = (_session.GetStringId<Company>(query.CompanyId));
            // Waits up to five minutes for the index to catch up with writes made before the
            // query, so a just-saved IRS940X shows up in the list. The index's AmendedBy field
            // fills AmendedId.
            return _session.Query<IRS940XListIndex.Result, IRS940XListIndex>()
                .Customize(x => x.WaitForNonStaleResultsAsOfLastWrite(TimeSpan.FromMinutes(5)))
                .Where(x => x.CompanyId == fullCompanyId)
                .OrderByDescending(x => x.CreatedOn)
                .Select(x => new IRS940XListModel { Id = x.Id, Year = x.Year, AmendedId = x.AmendedBy, Submitted = x.Submitted }).ToList();
        }
    }
}
