/*
 * Defines two RavenDB index creation tasks that declare which fields of stored documents can be
 * queried. Each constructor sets a Map that projects every document to an anonymous object of
 * indexed fields; the second also flattens contractor fields and sets a numeric sort on the serial
 * number.
 */
using System.Linq;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class CFSEIndex : AbstractIndexCreationTask<Data.Entities.CFSE>
    {
        public CFSEIndex()
        {
            // Queries through this index can filter only on CompanyId and Year.
            Map = cfse => from c in cfse
                          select new
                          {
                              c.CompanyId,
                              c.Year
                          };
        }
    }

    public class I4806AIndex : AbstractIndexCreationTask<Data.Entities.Informatives.Informative4806A>
    {
        public I4806AIndex()
        {
            // Nested Contractor fields are flattened into top-level names with a Contractor_
            // prefix so queries can address them directly.
            Map = i4806AList => from i in i4806AList
                                select new
                                {
                                    // A null EFileConfirmationNumber or contractor name
                                    // is indexed as "". This lets a query match "" to find
                                    // documents where the value is missing.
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
                                    i.CreatedOn,
                                };

            // Sorting as Long orders serial numbers numerically, so 10 comes after 9 rather than
            // before it as in text order.
            Sort(x => x.SerialNumber, Raven.Abstractions.Indexing.SortOptions.Long);
        }
    }
}
