/*
 * Builds a RavenDB index over Informative4806D documents. Each document maps to one flat entry
 * holding its identifiers, amendment details, company and contractor ids, and creation time. The
 * embedded contractor's SSN and names are stored under Contractor_-prefixed field names. The
 * constructor sets the map first, then the numeric sort on SerialNumber.
 */
using System;
using System.Linq;
using Raven.Client.Indexes;
using Raven.Abstractions.Indexing;

using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
	public class I4806DIndex : AbstractIndexCreationTask<Informative4806D>
	{
		public I4806DIndex()
		{
			this.Map = i4806DList => from i in i4806DList
							select new
							{
								// Null confirmation and contractor names are indexed as
								// empty strings, so queries can match an empty value instead of a
								// missing field.
								i.InformativeType,
								PaymentId = i.PaymentId,
								i.SerialNumber,
								i.OriginalSerialNumber,
								i.DocumentType,
								EFileConfirmationNumber = i.EFileConfirmationNumber ?? "",
								i.Amended,
								i.AmendmentReason,
								i.AmendedDate,
								i.ContractorId,
								i.CompanyId,
								Contractor_SSN = i.Contractor.SSN,
								Contractor_LastName = i.Contractor.LastName ?? "",
								Contractor_FirstName = i.Contractor.FirstName ?? "",
								Contractor_CompanyName = i.Contractor.CompanyName ?? "",
								i.CreatedOn
							};

			// Sorting as Long orders serial numbers numerically, so 9 comes before 10 instead of
			// after it as text would place it.
			this.Sort(x => x.SerialNumber, SortOptions.Long);
		}
	}
}
