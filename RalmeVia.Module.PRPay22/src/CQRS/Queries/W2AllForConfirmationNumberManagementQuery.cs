/*
 * Lists every W2 for a company, ordered by e-file confirmation number and then by employee last
 * name and first name. A missing company id throws. The ordered query is projected to W2 and
 * passed to _session.GetUntrackedCollection to produce the returned list.
 */
using System;
using System.Collections.Generic;
using simplyCQRS.Query;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Indexes;
using Raven.Abstractions.Extensions;
using Raven.Client;
using Raven.Client.Linq;
using System.Linq;

namespace RalmeVia.Module.PRPay22.CQRS.Queries
{
	public class W2AllForConfirmationNumberManagementQuery : IQuery
	{
		public String CompanyId { get; set; }
	}

	public class W2AllForConfirmationNumberManagementQueryHandler : QueryHandler<W2AllForConfirmationNumberManagementQuery, List<W2>>
	{
		private readonly IDocumentSession _session;

		public W2AllForConfirmationNumberManagementQueryHandler(IDocumentSession session)
		{
			_session = session;
		}

		public override List<W2> Handle(W2AllForConfirmationNumberManagementQuery query)
		{
			if (string.IsNullOrEmpty(query.CompanyId))
				throw new ArgumentNullException("CompanyId");

			var companyId = _session.GetStringId<Company>(query.CompanyId);

			// This handler builds a single query with no Skip/Take loop of its own, unlike
			// W2AllForCompanyQueryHandler. Any paging is left to GetUntrackedCollection.
			var r = _session.Query<W2Index.Result, W2Index>()
				.Customize(x => x.WaitForNonStaleResults())
				.Where(x => x.CompanyId == companyId)
				.OrderBy(x => x.EFileConfirmationNumber)
				.ThenBy(x => x.Data_EmployeeLastName)
				.ThenBy(x => x.Data_EmployeeFirstName).As<W2>();
			return _session.GetUntrackedCollection(r);

		}
	}
}
