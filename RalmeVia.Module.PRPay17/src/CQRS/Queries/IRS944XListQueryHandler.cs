/*
 * Returns every IRS944X form of one company as list rows. The query carries only the company id.
 * The handler passes it through GetStringId<Company>, filters the list index on that id, and maps
 * each entry to an IRS944XListModel. Each row holds the form id, year, the id of the document it
 * amends, and whether it was submitted.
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
    public class IRS944XListQuery : simplyCQRS.Query.IQuery
    {
        public string CompanyId { get; set; }
    }

    public class IRS944XListQueryHandler : simplyCQRS.Query.QueryHandler<IRS944XListQuery, List<IRS944XListModel>>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public IRS944XListQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override List<IRS944XListModel> Handle(IRS944XListQuery query)
        {
            var fullCompanyId = _session.GetStringId<Company>(query.CompanyId);

            // The five-minute wait for the index to reflect the last write keeps a form that was
            // just saved from being missing in the list. Rows are ordered by year, then by
            // creation time.
            var result = _session.Query<IRS944XListIndex.Result, IRS944XListIndex>()
                .Customize(x => x.WaitForNonStaleResultsAsOfLastWrite(System.TimeSpan.FromMinutes(5)))
                .Where(x => x.CompanyInformation_Id == fullCompanyId)
                .OrderBy(x => x.Year)
                .ThenBy(x => x.CreatedOn)
                .Select(x => new IRS944XListModel()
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
