/*
 * Loads a single W2 document by its id, passing query.Id to Load exactly as given, with no
 * GetStringId conversion as the other handlers use.
 */
using System;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Data;
using Raven.Client;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
	public class W2ByIdQuery : IQuery
	{
		public String Id { get; set; }
	}

	public class W2ByIdQueryHandler : QueryHandler<W2ByIdQuery, W2>
	{
		private readonly IDocumentSession _session;

		public W2ByIdQueryHandler(IDocumentSession session)
		{
			_session = session;
		}

		public override W2 Handle(W2ByIdQuery query)
		{
			return _session.Load<W2>(query.Id);
		}
	}



}
