/*
 * Builds the matching RavenDB index for Informative4807C documents, with one flat entry per
 * document and the contractor names and SSN copied to top-level fields for filtering.
 */
using System.Linq;

using Raven.Client.Indexes;

using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
	public class I4807CIndex : AbstractIndexCreationTask<Informative4807C>
	{
		public I4807CIndex()
		{
			// Coalescing to "" lets a query on an empty confirmation number or name match
			// documents that never had one.
			Map = i4807CList => i4807CList.Select(i => new
			{
				  InformativeType				= i.InformativeType
				, SerialNumber					= i.SerialNumber
				, PaymentId						= i.PaymentId
				, OriginalSerialNumber			= i.OriginalSerialNumber
				, DocumentType					= i.DocumentType
				, EFileConfirmationNumber		= i.EFileConfirmationNumber ?? ""
				, Amended						= i.Amended
				, AmendmentReason				= i.AmendmentReason
				, AmendedDate					= i.AmendedDate
				, ContractorId					= i.ContractorId
				, CompanyId						= i.CompanyId
				, Contractor_SSN				= i.Contractor.SSN
				, Contractor_LastName			= i.Contractor.LastName ?? ""
				, Contractor_FirstName			= i.Contractor.FirstName ?? ""
				, Contractor_CompanyName		= i.Contractor.CompanyName ?? ""
				, i.CreatedOn
			});
			// The Long sort option orders serial numbers numerically rather than as text.
			Sort(x => x.SerialNumber, Raven.Abstractions.Indexing.SortOptions.Long);
		}
	}
}
