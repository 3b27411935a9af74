/*
 * Sets up a RavenDB index over stored 4806G informatives. The constructor's Map turns each
 * document into one flat entry of its type, serial and payment ids, amendment and filing fields,
 * owner ids and contractor fields. The Sort call then marks SerialNumber for numeric ordering, and
 * RavenDB builds the index on the server once it is deployed.
 */
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    /// <summary>
    /// RavenDB index over Informative4806G documents, with the fields the form searches, the
    /// serial number queries and the form creation filter and sort on.
    /// </summary>
    public class I4806GIndex : AbstractIndexCreationTask<Informative4806G>
    {
        public I4806GIndex()
        {
            // A null confirmation number or contractor name is indexed as an empty string, so a
            // query comparing with "" also finds documents that hold no value there.
            Map = list => from i in list
                          select new
                          {
                              i.InformativeType,
                              i.SerialNumber,
                              i.PaymentId,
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

            // Sorting as Long orders serials by value: 9 comes before 10, where a text sort would
            // put "10" first.
            Sort(x => x.SerialNumber, Raven.Abstractions.Indexing.SortOptions.Long);
        }
    }
}
