/*
 * Lists one company's IRS943X forms for display. The handler passes the query's company id through
 * GetStringId<Company> and filters the list index on the resulting id. Each entry is projected
 * into a small model with the form id, year, amended document id and submitted flag.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class IRS943XListQueryHandler : simplyCQRS.Query.QueryHandler<IRS943XListQuery, List<IRS943XListModel>>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public IRS943XListQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override List<IRS943XListModel> Handle(IRS943XListQuery query)
        {
            var fullCompanyId = _session.GetStringId<Company>(query.CompanyId);

            // Waits up to five minutes for the index to include the last write, so a form saved
            // just before the list is requested still appears. Entries sort by year, then by
            // creation time within the same year.
            var result = _session.Query<IRS943XListIndex.Result, IRS943XListIndex>()
                .Customize(x => x.WaitForNonStaleResultsAsOfLastWrite(System.TimeSpan.FromMinutes(5)))
                .Where(x => x.CompanyInformation_Id == fullCompanyId)
                .OrderBy(x => x.Year)
                .ThenBy(x => x.CreatedOn)
                .Select(x => new IRS943XListModel()
                {
                    Id = x.Id,
                    Year = x.Year,
                    AmendedId = x.AmendedDocumentId,
                    Submitted = x.Submitted
                }).ToList();
            
            return result;
        }
    }
}
