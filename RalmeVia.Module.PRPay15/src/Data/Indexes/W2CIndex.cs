/*
 * Defines a RavenDB map index over W2C documents that copies the company id, chosen fields of each
 * document's nested Data object, the serial number, submission state, e-file confirmation number
 * and creation time into flat index entries. The Result class mirrors those entries so queries can
 * use its typed properties, and each property name must equal a map output name to reach that
 * field.
 */
using System;
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay15.Data.Entities;
using Raven.Client;
using System.Collections.Concurrent;
using RalmeVia.Logging;
using RalmeVia.Data;
using Raven.Abstractions.Data;
using Raven.Abstractions.Indexing;
using Raven.Client.Connection;
using Raven.Client.Document;
using Raven.Client.Listeners;

namespace RalmeVia.Module.PRPay15.Data.Indexes
{
    public class W2CIndex : AbstractIndexCreationTask<W2C, W2CIndex.Result>
    {
        public class Result
        {
            public string CompanyId { get; set; }
            public string Data_EmployeeId { get; set; }
            public string Data_OriginalEmployeeSocialSecurity { get; set; }
            public string Data_EmployeeNumber { get; set; }
            public string Data_OriginalEmployeeFirstName { get; set; }
            public string Data_OriginalEmployeeLastName { get; set; }
            public string Data_EmployeeLocation { get; set; }
            public long SerialNumber { get; set; }
            public bool Submitted { get; set; }
            public string EFileConfirmationNumber { get; set; }
            public DateTime CreatedOn { get; set; }
        }

        public W2CIndex()
        {
            // Nested Data values are lifted to top-level names with a Data_ prefix, matching the
            // Result properties one for one.
            Map = w2CList => from w2C in w2CList
                             select new
                             {
                                 // A null EFileConfirmationNumber is indexed as an empty string,
                                 // so entries without one match a comparison against "" rather
                                 // than null.
                                 w2C.CompanyId,
                                 Data_EmployeeId = w2C.Data.EmployeeId,
                                 Data_OriginalEmployeeSocialSecurity = w2C.Data.OriginalEmployeeSocialSecurity,
                                 Data_EmployeeNumber = w2C.Data.EmployeeNumber,
                                 Data_OriginalEmployeeFirstName = w2C.Data.OriginalEmployeeFirstName,
                                 Data_OriginalEmployeeLastName = w2C.Data.OriginalEmployeeLastName,
                                 Data_EmployeeLocation = w2C.Data.EmployeeLocation,
                                 w2C.SerialNumber,
                                 EFileConfirmationNumber = w2C.EFileConfirmationNumber ?? "",
                                 w2C.Submitted,
                                 w2C.CreatedOn
                             };

            // SerialNumber sorts as a 64-bit number, so 10 orders after 9 rather than before it,
            // as text ordering would put it.
            Sort(x => x.SerialNumber, SortOptions.Long);

        }
    }
}
