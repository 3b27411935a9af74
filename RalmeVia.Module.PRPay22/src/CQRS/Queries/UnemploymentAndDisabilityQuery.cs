/*
 * Returns one UnemploymentAndDisability document, either by its id or by company, quarter and
 * year. When an id is given, the document is loaded directly. Otherwise the handler resolves the
 * company id and takes the year from _session.DatabaseYear(). It then returns the first index
 * match, or null when nothing matches.
 */
using System;
using System.Linq;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Extensions;
using Raven.Client;
using Raven.Client.Linq;
using NLog;
using BrataLorServer.Models;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
	public class UnemploymentAndDisabilityQuery : IQuery
	{
		public string UnemploymentAndDisabilityId { get; set; }
		public string CompanyId { get; set; }
		public Int32 Quarter { get; set; }
	}

	public class UnemploymentAndDisabilityQueryHandler : QueryHandler<UnemploymentAndDisabilityQuery, UnemploymentAndDisability>
	{
		private readonly IDocumentSession _session;

		public UnemploymentAndDisabilityQueryHandler(IDocumentSession session)
		{
			this._session = session;
		}

		public override UnemploymentAndDisability Handle(UnemploymentAndDisabilityQuery query)
		{
			// A non-null id takes priority, and CompanyId and Quarter are then ignored entirely.
			if (query.UnemploymentAndDisabilityId != null)
			{
				return _session.Load<UnemploymentAndDisability>(_session.GetStringId<UnemploymentAndDisability>(query.UnemploymentAndDisabilityId));
			}
			var fullCompanyId = _session.GetStringId<Company>(query.CompanyId);
			var year = _session.DatabaseYear();
			// There is no OrderBy, so if several documents match, the query does not determine
			// which one FirstOrDefault returns.
			var entity = _session.Query<UnemploymentAndDisability, UnemploymentAndDisabilityIndex>().Where(i => i.CompanyId == fullCompanyId && i.Quarter == query.Quarter && i.Year == year);

			return entity.FirstOrDefault();
		}
	}
}
