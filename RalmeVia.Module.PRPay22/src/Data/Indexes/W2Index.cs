/*
 * Builds a RavenDB map index over W2 documents so they can be queried by company, amendment,
 * employee details, serial number and e-file confirmation. Employee fields from the nested Data
 * object are flattened into top-level index fields, and a combined Query field gathers the
 * searchable values. The nested Result class repeats the map's field names so queries can be
 * written against typed properties.
 */
using System.Linq;
using Raven.Abstractions.Indexing;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class W2Index : AbstractIndexCreationTask<W2>
    {
        public W2Index()
        {
            Map = w2List => from w2 in w2List
                            select new
                            {
                                w2.AmendedBy,
                                w2.CompanyId,
                                Data_EmployeeId = w2.Data.EmployeeId,
                                Data_EmployeeSocialSecurity = w2.Data.EmployeeSocialSecurity,
                                Data_EmployeeNumber = w2.Data.EmployeeNumber,
                                Data_EmployeeFirstName = w2.Data.EmployeeFirstName,
                                Data_EmployeeLastName = w2.Data.EmployeeLastName,
                                Data_EmployeeLocation = w2.Data.EmployeeLocation,
                                w2.SerialNumber,
                                EFileConfirmationNumber = w2.EFileConfirmationNumber ?? "",
                                Query = new string[]
                                        { 
                                            w2.Data.EmployeeFirstName,
                                            w2.Data.EmployeeLastName,
                                            w2.Data.EmployeeSocialSecurity,
                                            w2.Data.EmployeeNumber,
                                            w2.SerialNumber.ToString()
                                        }
                            };

            // A numeric sort orders serial 9 before 10, where a string sort would put "10" first.
            Sort(x => x.SerialNumber, SortOptions.Long);
        }

        public class Result
        {
            public string AmendedBy { get; set; }
            public string CompanyId { get; set; }
            public string Data_EmployeeId { get; set; }
            public string Data_EmployeeSocialSecurity { get; set; }
            public string Data_EmployeeNumber { get; set; }
            public string Data_EmployeeFirstName { get; set; }
            public string Data_EmployeeLastName { get; set; }
            public string Data_EmployeeLocation { get; set; }
            public long SerialNumber { get; set; }
            public string EFileConfirmationNumber { get; set; }
            public string[] Query { get; set; }
        }

    }

}
