/*
 * Builds a RavenDB index over W2C documents so they can be found by company, employee details,
 * serial number or confirmation number without loading each document. The map flattens nested Data
 * fields into underscore-named fields, which Result declares for typed queries, and the sort
 * option makes serial-number ordering numeric.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;
using Raven.Abstractions.Indexing;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
	public class W2CIndex : AbstractIndexCreationTask<W2C, W2CIndex.Result>
	{
		public W2CIndex()
		{
			Map = w2CList => from w2C in w2CList
							 select new
							 {
								 w2C.CompanyId,
								 Data_EmployeeId = w2C.Data.EmployeeId,
								 Data_OriginalEmployeeSocialSecurity = w2C.Data.OriginalEmployeeSocialSecurity,
								 Data_EmployeeNumber = w2C.Data.EmployeeNumber,
								 Data_OriginalEmployeeFirstName = w2C.Data.OriginalEmployeeFirstName,
								 Data_OriginalEmployeeLastName = w2C.Data.OriginalEmployeeLastName,
								 Data_EmployeeLocation = w2C.Data.EmployeeLocation,
								 w2C.SerialNumber,
								 EFileConfirmationNumber = w2C.EFileConfirmationNumber ?? "",
								 w2C.CreatedOn,
							 };

			// Long sorting puts serial 9 before 10, where a text sort would put 10 first.
			Sort(x => x.SerialNumber, SortOptions.Long);
		}

		public class Result
		{
			public string CompanyId { get; set; }
			public string Data_EmployeeId { get; set; }
			public string Data_OriginalEmployeeSocialSecurity { get; set; }
			public string Data_EmployeeNumber { get; set; }
			public string Data_OriginalEmployeeFirstName { get; set; }
			public string Data_OriginalEmployeeLastName { get; set; }
			public string Data_EmployeeLocation { get; set; }
			public long SerialNumber { get; set; }
			public bool Submitted { get; set; }
			public string EFileConfirmationNumber { get; set; }
			public System.DateTime CreatedOn { get; set; }
		}
	}
}
