/*
 * Builds the RavenDB index for Informative4806C documents. Its Map flattens each document into one
 * index entry of filing, amendment and ownership fields, along with copies of the contractor's SSN
 * and name fields. It also marks SerialNumber for numeric sorting.
 */
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class I4806CIndex : AbstractIndexCreationTask<Informative4806C>
    {
        public I4806CIndex()
        {
            // Coalescing the confirmation number and contractor names to "" indexes a missing
            // value as an empty string rather than null. Contractor_SSN has no fallback and keeps
            // whatever the contractor holds.
            Map = i4806CList => from i in i4806CList
                                select new
                                {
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

            // With SortOptions.Long, ordering by SerialNumber is numeric: 100 follows 99, whereas
            // comparing them as text would place "100" ahead of "99".
            Sort(x => x.SerialNumber, Raven.Abstractions.Indexing.SortOptions.Long);
        }
    }
}
