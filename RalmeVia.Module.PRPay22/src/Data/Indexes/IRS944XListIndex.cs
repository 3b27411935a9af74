/*
 * Builds a RavenDB index over IRS944X forms that stores, for each form, the fields a listing
 * filters or sorts on. Result gives typed names for reading query results.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Abstractions.Indexing;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
	public class IRS944XListIndex : AbstractIndexCreationTask<IRS944X>
	{
		public IRS944XListIndex()
		{
			Map = forms => from f in forms
						   select new
						   {
							   f.Id,
							   CompanyInformation_Id = f.CompanyInformation.Id,
							   f.Year,
							   f.AmendedDocumentId,
							   f.CreatedOn,
							   f.Submitted
						   };
		}

		public class Result
		{
			public string Id { get; set; }
			public string CompanyInformation_Id { get; set; }
			public int Year { get; set; }
			public bool Amending944X { get; set; }
			public string AmendedDocumentId { get; set; }
			public bool Submitted { get; set; }
			public System.DateTime CreatedOn { get; set; }
		}
	}
}
