/*
 * Collects every W2C for one employee from W2CIndex, fetching 1024 at a time and appending each
 * page to one list until the index returns an empty page.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Indexes;
using RalmeVia.Module.PRPay17.Models;
using Raven.Client;
using Raven.Client.Linq;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay17.Data.Entities.Rows;
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.CQRS.Queries
{
    public class W2CSearchQuery : IQuery
    {
        public string EmployeeId { get; set; }
        public string CompanyId { get; set; }
        public W2PagingModel PagingModel { get; set; }
    }

    public class W2CSearchQueryHandler : QueryHandler<W2CSearchQuery, List<W2C>>
    {
        private readonly IDocumentSession _session;

        public W2CSearchQueryHandler(IDocumentSession session)
        {
            _session = session;
        }

        public override List<W2C> Handle(W2CSearchQuery query)
        {
            var employeeId = query.EmployeeId;

            var take = 1024;

            var result = new List<W2C>();
            var complete = false;

            var skip = 0;

            while (!complete)
            {
                // The filter runs on the W2CListViewModel shape of the index, and As<W2C> turns
                // the results into W2C documents.
                var currentResult = _session.Query<W2C.W2CListViewModel, W2CIndex>()
                    .Where(x => x.EmployeeId == employeeId)
                    .As<W2C>()
                    .Skip(skip)
                    .Take(take)
                    .ToList();
                result.AddRange(currentResult);

                // Only an empty page ends the loop, so a short final page still costs one more
                // query: 1500 matches are read as pages of 1024, 476 and then 0.
                if (currentResult.Any())
                {
                    skip += take;
                }
                else
                {
                    complete = true;
                }
            }

            return result;
        }
    }
}
