/*
 * Builds the RavenDB index for Informative4807A documents with the same entry fields as the 4806D
 * index. Contractor SSN and names are flattened into prefixed fields, and null names and
 * confirmation numbers are stored as empty strings. The constructor sets the map, then the sort.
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
	public class I4807AIndex : AbstractIndexCreationTask<Informative4807A>
	{
		public I4807AIndex()
		{
			this.Map = i4807AList => from i in i4807AList
							select new
							{
								// Field order differs from the 4806D map, but the indexed field
								// names are identical.
								i.InformativeType,
								i.SerialNumber,
								PaymentId = i.PaymentId,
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

			// The Long option makes ordering by SerialNumber numeric rather than textual.
			this.Sort(x => x.SerialNumber, SortOptions.Long);
		}
	}
}
