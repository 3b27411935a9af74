/*
 * Defines a RavenDB index over Informative4806B documents. The Map turns each document into one
 * flat index entry holding its filing, amendment and ownership fields, plus copies of the embedded
 * contractor's identity fields. The constructor then sets numeric sorting on SerialNumber.
 */
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class I4806BIndex : AbstractIndexCreationTask<Informative4806B>
    {
        public I4806BIndex()
        {
            // Contractor values are copied under Contractor_-prefixed names so they can be queried
            // as top-level fields. Most text fields fall back to "" so a missing value is indexed
            // as an empty string, while Contractor_SSN is copied as is, null included.
            Map = i4806BList => from i in i4806BList
                                select new
                                {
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

            // Long sorting compares SerialNumber as a 64-bit number, so serial 9 sorts before 10,
            // where a string sort would put "10" first.
            Sort(x => x.SerialNumber, Raven.Abstractions.Indexing.SortOptions.Long);
        }
    }
}
