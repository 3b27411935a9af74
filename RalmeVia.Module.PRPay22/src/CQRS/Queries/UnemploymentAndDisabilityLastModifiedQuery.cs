/*
 * Finds the most recently modified unemployment and disability index result for one company and
 * quarter, or null when none matches. The handler resolves the company id through the session,
 * queries UnemploymentAndDisabilityIndex with a transformer applied, filters on company and
 * quarter, and sorts by LastModified descending so that FirstOrDefault picks the newest entry.
 */
using System;
using System.Linq;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Data.Transformers;
using Raven.Abstractions.Extensions;
using Raven.Client;
using Raven.Client.Linq;
using NLog;
using BrataLorServer.Models;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
	public class UnemploymentAndDisabilityLastModifiedQuery : IQuery
	{
		public string CompanyId { get; set; }
		public Int32 Quarter { get; set; }
	}

	public class UnemploymentAndDisabilityLastModifiedQueryHandler : QueryHandler<UnemploymentAndDisabilityLastModifiedQuery, UnemploymentAndDisabilityIndex.Result>
	{
		private readonly IDocumentSession _session;

		public UnemploymentAndDisabilityLastModifiedQueryHandler(IDocumentSession session)
		{
			this._session = session;
		}

		public override UnemploymentAndDisabilityIndex.Result Handle(UnemploymentAndDisabilityLastModifiedQuery query)
		{
			var companyId = _session.GetStringId<Company>(query.CompanyId);

			// WaitForNonStaleResultsAsOfNow makes the query wait until the index has caught up
			// with writes made before this call, so a save made just before is not missed.
			IQueryable<UnemploymentAndDisabilityIndex.Result> entity = _session.Query<UnemploymentAndDisabilityIndex.Result, UnemploymentAndDisabilityIndex>()
				.Customize(c => c.WaitForNonStaleResultsAsOfNow())
				.TransformWith<UnemploymentAndDisabilityLastModifiedTransformer, UnemploymentAndDisabilityIndex.Result>().Where(c => c.CompanyId == companyId && c.Quarter == query.Quarter)
				.OrderByDescending(x => x.LastModified);

			return entity.FirstOrDefault();
		}
	}



}
