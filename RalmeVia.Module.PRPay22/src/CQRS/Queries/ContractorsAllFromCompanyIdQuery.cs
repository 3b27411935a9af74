/*
 * Collects all contractors of one company, optionally excluding inactive ones, by streaming
 * results from the Contractor_Search index rather than reading one query page. Handle first runs a
 * waiting count query so the index is current. It then builds the filtered query and passes it to
 * GetCollection, which drains the stream into a list whose size becomes Total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using simplyCQRS.Query;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models;
using Raven.Client.Linq;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
    public class ContractorsAllFromCompanyIdQuery : IQuery
    {
        public string CompanyId { get; set; }
        public bool IncludeInactives { get; set; }
        public string OrderBy { get; internal set; }
    }

    public class ContractorsAllFromCompanyIdQueryHandler : QueryHandler<ContractorsAllFromCompanyIdQuery, ContractorsAllFromCompanyIdQueryResult>
    {
        private readonly Raven.Client.IDocumentSession _session;

        public ContractorsAllFromCompanyIdQueryHandler(Raven.Client.IDocumentSession session)
        {
            _session = session;
        }

        public override ContractorsAllFromCompanyIdQueryResult Handle(ContractorsAllFromCompanyIdQuery query)
        {
            // Converts the short id to the full company id that the index is filtered on; both
            // queries below reuse it.
            string fullCompanyId = _session.GetStringId<Company>(query.CompanyId);
            // A streamed query cannot wait for indexing, so a counting query waits for it first.
            _session
                .Query<Contractor_Search.Result, Contractor_Search>()
                .Customize(c => c.WaitForNonStaleResultsAsOfNow())
                .Where(x => x.CompanyId == fullCompanyId)
                .Count();
            // Unless IncludeInactives is true, contractors flagged inactive are filtered out. The
            // projection to Contractor and Distinct are applied before the query is streamed.
            var r = _session
                .Query<Contractor_Search.Result, Contractor_Search>()
                    .Where(x => x.CompanyId == fullCompanyId)
                    .If(query.IncludeInactives == false, q => q.Where(x => x.IsInactive == false))
                .As<Contractor>()
                .Distinct();

            List<Contractor> list = GetCollection(r);

            // Total is the number of contractors actually streamed, so it always equals the list's
            // length.
            ContractorsAllFromCompanyIdQueryResult result = new ContractorsAllFromCompanyIdQueryResult()
            {
                Contractors = list,
                Total = list.Count()
            };

            return result;
        }


        /// <summary>
        /// Reads every streamed result into memory, keeping the Document of each StreamResult. The
        /// using block disposes the enumerator, and so closes the stream, even if iteration throws.
        /// </summary>
        private List<Contractor> GetCollection(IQueryable<Contractor> q)
        {
            List<Contractor> list = new List<Contractor>();
            using (IEnumerator<Raven.Abstractions.Data.StreamResult<Contractor>> enumerator = _session.Advanced.Stream(q))
            {
                while (enumerator.MoveNext())
                {
                    list.Add(enumerator.Current.Document);
                }
            }

            return list;
        }
    }

    public class ContractorsAllFromCompanyIdQueryResult
    {
        public IList<Contractor> Contractors { get; set; }
        public int Total { get; set; }
    }
}
