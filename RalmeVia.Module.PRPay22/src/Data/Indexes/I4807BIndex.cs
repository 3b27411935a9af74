/*
 * Builds a RavenDB index over Informative4807B documents, mapping each one to a single flat entry
 * with its nested Contractor fields lifted to top-level names for querying.
 */
using System.Linq;

using Raven.Client.Indexes;

using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
	public class I4807BIndex : AbstractIndexCreationTask<Informative4807B>
	{
		public I4807BIndex()
		{
			// Null text fields become "", so a query for an empty value also matches documents
			// where that field was null.
			Map = i4807BList => i4807BList.Select(i => new
			{
				  InformativeType       	= i.InformativeType
				, SerialNumber          	= i.SerialNumber
				, PaymentId             	= i.PaymentId
				, OriginalSerialNumber  	= i.OriginalSerialNumber
				, DocumentType          	= i.DocumentType
				, EFileConfirmationNumber	= i.EFileConfirmationNumber ?? ""
				, Amended               	= i.Amended
				, AmendmentReason       	= i.AmendmentReason
				, AmendedDate           	= i.AmendedDate
				, ContractorId          	= i.ContractorId
				, CompanyId             	= i.CompanyId
				, Contractor_SSN        	= i.Contractor.SSN
				, Contractor_LastName   	= i.Contractor.LastName ?? ""
				, Contractor_FirstName  	= i.Contractor.FirstName ?? ""
				, Contractor_CompanyName	= i.Contractor.CompanyName ?? ""
				, i.CreatedOn
			});
			// Sorts SerialNumber as a number, so 9 comes before 10, whereas string order would put
			// "10" first.
			Sort(x => x.SerialNumber, Raven.Abstractions.Indexing.SortOptions.Long);
		}
	}
}
