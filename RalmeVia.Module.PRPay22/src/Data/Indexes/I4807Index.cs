/*
 * Builds a RavenDB index over Informative4807 documents. The map projects each document into a
 * single flat entry, bringing nested Contractor fields to the top level. The constructor also
 * gives the serial number numeric sorting. Filters and ordering against this index are limited to
 * the fields emitted here.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using Raven.Client.Indexes;
using Raven.Abstractions.Indexing;

using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Entities;


namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class I4807Index : AbstractIndexCreationTask<Informative4807>
    {

        public I4807Index()
        {
            Map = i4807List =>
                from i in i4807List
                select new
                {
                     // Each document yields one entry, and contractor data appears under
                     // underscore-joined names such as Contractor_SSN, so it can be filtered
                     // directly.
                     InformativeType                    = i.InformativeType,                 //0
                     PaymentId                          = i.PaymentId,                 //1
                     SerialNumber                       = i.SerialNumber,                    //2
                     OriginalSerialNumber               = i.OriginalSerialNumber,            //3
                     DocumentType                       = i.DocumentType,                    //4
                     EFileConfirmationNumber            = i.EFileConfirmationNumber ?? "",   //5
                     Amended                            = i.Amended,                         //6
                     AmendmentReason                    = i.AmendmentReason,                 //7
                     AmendedDate                        = i.AmendedDate,                     //8
                     ContractorId                       = i.ContractorId,                    //9
                     CompanyId                          = i.CompanyId,                       //10
                     Contractor_SSN                     = i.Contractor.SSN,                  //11
                     Contractor_LastName                = i.Contractor.LastName ?? "",       //12
                     Contractor_FirstName               = i.Contractor.FirstName ?? "",      //13
                     Contractor_CompanyName             = i.Contractor.CompanyName ?? "",    //14
                     CreatedOn                          = i.CreatedOn                        //15
                          
                };

            // Long sorting orders serial numbers numerically: 9 comes before 10, where a string
            // sort would put "10" first.
            Sort(x => x.SerialNumber, SortOptions.Long);
        }
    }
}
