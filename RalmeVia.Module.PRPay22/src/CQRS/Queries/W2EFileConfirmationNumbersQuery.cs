/*
 * Reads e-file confirmation numbers for a company from RavenDB indexes over W2, W2C and
 * informative-return documents. Each handler converts the query's CompanyId through
 * GetStringId<Company> and filters the index on the result. It then projects
 * EFileConfirmationNumber, deduplicates, loads the values and drops blank ones in memory. One
 * handler returns the numbers as lists, and the other two reduce the same pipeline to yes/no
 * flags. W2SearchQuery only carries search criteria.
 */
namespace RalmeVia.Module.PRPay22.CQRS.Queries {
	#region Using Directives
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	using Raven.Client;

	using simplyCQRS.Query;

	using RalmeVia.Data;
	using RalmeVia.Module.PRPay22.Data.Entities;
	using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
	using RalmeVia.Module.PRPay22.Data.Indexes;
	using RalmeVia.Module.PRPay22.Models.W2;
	#endregion

	public class W2EFileConfirmationNumbersQuery: IQuery
	{
		#region Properties
		public string CompanyId { get; set; }
		#endregion

		#region Results
		public class Result {
			#region Properties
			/// <summary>
			/// Handle always fills both lists, one from W2 forms and one from W2C forms, and either
			/// may be empty; neither list holds null, empty or whitespace-only values.
			/// </summary>
			public List<string> W2ConfirmationNumbers { get; set; }
			public List<string> W2CConfirmationNumbers { get; set; }
			#endregion
		}
		#endregion
	}

	public class W2EFileConfirmationNumbersQueryHandler : QueryHandler<W2EFileConfirmationNumbersQuery, W2EFileConfirmationNumbersQuery.Result> {
		#region Fields
		/// <summary>
		/// Supplied by the caller and only read through here; the handler never disposes it.
		/// </summary>
		readonly IDocumentSession _session;
		#endregion

		#region Constructor
		public W2EFileConfirmationNumbersQueryHandler(IDocumentSession session) {
			this._session = session;
		}
		#endregion

		#region Methods
		public override W2EFileConfirmationNumbersQuery.Result Handle(W2EFileConfirmationNumbersQuery query) {
			// The index's CompanyId field is compared against this converted id rather than
			// against the raw query.CompanyId.
			var companyId = _session.GetStringId<Company>(query.CompanyId);

			// Where, Select and Distinct form the index query, and the first ToList runs it. The
			// blank filter runs afterwards in memory, so Distinct may keep one null or blank entry
			// that is then removed. For example, stored numbers "A", "A", null and " " become "A",
			// null and " " after Distinct, and then just "A".
			return new W2EFileConfirmationNumbersQuery.Result {
				W2ConfirmationNumbers = _session.Query<W2, W2Index>()
											.Where(x => x.CompanyId == companyId)
											.Select(x => x.EFileConfirmationNumber)
											.Distinct().ToList()
											.Where(x => !String.IsNullOrWhiteSpace(x))
											.ToList(),
				W2CConfirmationNumbers = _session.Query<W2C, W2CIndex>()
											.Where(x => x.CompanyId == companyId)
											.Select(x => x.EFileConfirmationNumber)
											.Distinct().ToList()
											.Where(x => !String.IsNullOrWhiteSpace(x))
											.ToList()
			};
		}
		#endregion
	}
	public class InformativeHasEFileConfirmationNumbersQuery : IQuery {
		#region Properties
		public string CompanyId { get; set; }
		#endregion

		#region Results
		public class Result {
			#region Properties
			/// <summary>
			/// True when at least one informative return for the company has a non-blank
			/// confirmation number, and false when the company has no such returns.
			/// </summary>
			public Boolean InformativeHasConfirmationNumber { get; set; }
			#endregion
		}
		#endregion
	}
	public class W2HasEFileConfirmationNumbersQuery : IQuery {
		#region Properties
		public string CompanyId { get; set; }
		#endregion

		#region Results
		public class Result {
			#region Properties
			public Boolean W2HasConfirmationNumber { get; set; }
			public Boolean W2CHasConfirmationNumber { get; set; }
			#endregion
		}
		#endregion
	}
	public class InformativeHasEFileConfirmationNumbersQueryHandler : QueryHandler<InformativeHasEFileConfirmationNumbersQuery, InformativeHasEFileConfirmationNumbersQuery.Result> {
		#region Fields
		readonly IDocumentSession _session;
		#endregion

		#region Constructor
		public InformativeHasEFileConfirmationNumbersQueryHandler(IDocumentSession session) {
			this._session = session;
		}
		#endregion

		#region Methods
		public override InformativeHasEFileConfirmationNumbersQuery.Result Handle(InformativeHasEFileConfirmationNumbersQuery query) {
			var companyId = _session.GetStringId<Company>(query.CompanyId);

			// Any() answers whether the filtered, in-memory list has any element, so only
			// non-blank numbers count.
			return new InformativeHasEFileConfirmationNumbersQuery.Result {
				InformativeHasConfirmationNumber = _session.Query<InformativeReturnBase, Informatives_InformativeReturnsIndex>()
											.Where(x => x.CompanyId == companyId)
											.Select(x => x.EFileConfirmationNumber)
											.Distinct().ToList()
											.Where(x => !String.IsNullOrWhiteSpace(x))
											.Any()
			};
		}
		#endregion
	}
	public class W2HasEFileConfirmationNumbersQueryHandler : QueryHandler<W2HasEFileConfirmationNumbersQuery, W2HasEFileConfirmationNumbersQuery.Result> {
		#region Fields
		readonly IDocumentSession _session;
		#endregion

		#region Constructor
		public W2HasEFileConfirmationNumbersQueryHandler(IDocumentSession session) {
			this._session = session;
		}
		#endregion

		#region Methods
		public override W2HasEFileConfirmationNumbersQuery.Result Handle(W2HasEFileConfirmationNumbersQuery query) {
			var companyId = _session.GetStringId<Company>(query.CompanyId);

			// The two flags are computed independently, so a company whose only numbers are on W2C
			// forms gets W2HasConfirmationNumber false and W2CHasConfirmationNumber true.
			return new W2HasEFileConfirmationNumbersQuery.Result {
				W2HasConfirmationNumber = _session.Query<W2, W2Index>()
											.Where(x => x.CompanyId == companyId)
											.Select(x => x.EFileConfirmationNumber)
											.Distinct().ToList()
											.Where(x => !String.IsNullOrWhiteSpace(x))
											.Any(),
				W2CHasConfirmationNumber = _session.Query<W2C, W2CIndex>()
											.Where(x => x.CompanyId == companyId)
											.Select(x => x.EFileConfirmationNumber)
											.Distinct().ToList()
											.Where(x => !String.IsNullOrWhiteSpace(x))
											.Any(),
			};
		}
		#endregion
	}

	/// <summary>
	/// Holds criteria for a W2 search by employee and company, with flags for serial-numbered forms
	/// and for matching one e-file confirmation number, plus a paging model.
	/// </summary>
	public class W2SearchQuery : IQuery {
		#region Properties
		public String EmployeeId { get; set; }
		public String CompanyId { get; set; }
		public bool OnlyFormsWithSerialNumber { get; set; }
		public bool FilterByEFileConfirmationId { get; set; }
		public string EFileConfirmationNumber { get; set; }
		public W2PagingModel PagingModel { get; set; }
		#endregion
	}
}
