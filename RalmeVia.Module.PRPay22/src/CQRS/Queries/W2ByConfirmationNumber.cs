/*
 * Returns the W2 documents of one company whose e-file confirmation number equals the given value.
 * The match is an exact equality on W2Index, and the query is projected to W2 and materialized
 * through _session.GetUntrackedCollection.
 */
using System.Collections.Generic;
using System.Linq;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Extensions;
using Raven.Client;
using Raven.Client.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
	public class W2ByEfileConfirmationNumber : IQuery
	{
		public string CompanyId { get; set; }
		public string EFileConfirmationNumber { get; set; }
	}

	public class W2ByEfileConfirmationNumberHandler : QueryHandler<W2ByEfileConfirmationNumber, List<W2>>
	{
		private readonly IDocumentSession _session;

		public W2ByEfileConfirmationNumberHandler(IDocumentSession session)
		{
			_session = session;
		}

		public override List<W2> Handle(W2ByEfileConfirmationNumber query)
		{
			var companyId = _session.GetStringId<Company>(query.CompanyId);

			// This query does not wait for non-stale results, so W2s saved just before the call
			// may not be in the index yet.
			var r = _session.Query<W2Index.Result, W2Index>().Where(x => x.CompanyId == companyId && x.EFileConfirmationNumber == query.EFileConfirmationNumber).As<W2>();
			return _session.GetUntrackedCollection(r);
		}
	}
}
