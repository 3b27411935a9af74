/*
 * Builds a RavenDB index over Informative4807D documents. The map turns each document into one
 * flat entry, lifting fields of its nested Contractor to the top level. The constructor also makes
 * the serial number sort as a number. Queries and ordering on this index can use only the fields
 * the map emits.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using Raven.Client.Indexes;
using Raven.Abstractions.Indexing;

using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Entities;


namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class I4807DIndex : AbstractIndexCreationTask<Informative4807D>
    {

        public I4807DIndex()
        {
            Map = i4807DList =>
                from i in i4807DList
                select new
                {
                     // Contractor values get underscore names such as Contractor_LastName, so
                     // queries can filter on them without loading the document.
                     InformativeType                    = i.InformativeType,                 //0
                     SerialNumber                       = i.SerialNumber,                    //1
                     PaymentId                          = i.PaymentId,                 //2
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

            // Sorting SerialNumber as a long puts 9 before 10, while string sorting would put "10"
            // before "9".
            Sort(x => x.SerialNumber, SortOptions.Long);
        }
    }
}
