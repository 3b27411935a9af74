/*
 * Defines a RavenDB index that turns each Preparer document into one search entry. The map copies
 * selected fields for filtering and gathers many text values from the preparer, its address and
 * its PINS into a single Query field. The constructor sets that Query field to be analyzed, so one
 * search term can match against all of those values at once.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils;
using Raven.Abstractions.Indexing;
using Raven.Client;
using Raven.Client.Indexes;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class Preparer_Search : AbstractIndexCreationTask<Preparer, Preparer_Search.Result>
    {
        /// <summary>
        /// Shape used to query the index through the typed client; a property filters on the index
        /// field of the same name emitted by the Map.
        /// </summary>
        public class Result
        {
            public bool IsInactive { get; set; }
            public string Street { get; set; }
            public string SSN { get; set; }
            public string EmployeeNo { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Phone { get; set; }
            /// <summary>
            /// Receives the array built in the Map, so a condition on Query tests every collected
            /// value of a preparer together.
            /// </summary>
            public string Query { get; set; }
            public bool IsDefaultPreparer { get; set; }
        }

        public Preparer_Search()
        {
            // Each preparer yields one entry, and the anonymous property names become the index
            // field names. Query takes values from the preparer, its Address and its PINS, using
            // an empty string when Address or PINS is null.
            Map = preparers => preparers.Select(p => new
                                                         {
                                                             p.IsInactive,
                                                             p.SSN,
                                                             p.LastName,
                                                             p.FirstName,
                                                             p.Phone,
                                                             p.Address.Street,
                                                             p.Address.City,
                                                             p.Address.State,
                                                             p.IsDefaultPreparer,
                                                             Query = new object[]
                                                             {
                                                                 p.SSN,
                                                                 p.FirstName,
                                                                 p.MiddleName,
                                                                 p.LastName,
                                                                 p.SecondLastName,
                                                                 p.CompanyName,
                                                                 p.CompleteName,
                                                                 p.Phone,
                                                                 p.Email,
                                                                 p.Address != null?p.Address.Street: "",
                                                                 p.Address != null?p.Address.Urbanization: "",
                                                                 p.Address != null ? p.Address.City: "",
                                                                 p.Address != null ? p.Address.State: "",
                                                                 p.Address != null ? p.Address.Zip: "",
                                                                 p.Address != null ? p.Address.Country: "",
                                                                 p.PINS != null?p.PINS.EFIN: "",
                                                                 p.PINS != null?p.PINS.PTIN: "",
                                                                 p.PINS != null?p.PINS.RegistrationNo: "",
                                                                 p.PINS != null?p.PINS.SSAPIN: ""
                                                             }
                                                         });

            // Analyzed fields are split into terms by the analyzer, so a single word such as a
            // city or a last name finds a preparer whose Query holds it among other values.
            Index(x => x.Query, FieldIndexing.Analyzed);
        }
    }
}
