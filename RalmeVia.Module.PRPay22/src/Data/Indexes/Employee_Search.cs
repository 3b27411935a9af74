/*
 * Defines a RavenDB index over Employee documents, where each employee yields one entry of scalar
 * fields for filtering and sorting plus one free-text Query field. Nested values such as the
 * postal street and the W2PR exempt code are flattened into top-level fields. Query gathers
 * identifiers, names, contact details and both addresses, and is analyzed with a
 * special-characters analyzer for word-level search.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class Employee_Search : Raven.Client.Indexes.AbstractIndexCreationTask<Employee, Employee_Search.Result>
    {
        /// <summary>
        /// Typed view of an index entry, so queries written against Result resolve to the index
        /// fields; property names must match those produced by Map.
        /// </summary>
        public class Result
        {
            public string CompanyId { get; set; }
            public bool IsRegular { get; set; }
            public bool IsAgricultural { get; set; }
            public bool IsHousehold { get; set; }
            public bool IsShareholder { get; set; }
            public bool IsChauffeur { get; set; }
            public bool IsInactive { get; set; }

            /// <summary>
            /// Taken from the postal address only; the physical street is reachable only through
            /// Query.
            /// </summary>
            public string Street { get; set; }
            public string SSN { get; set; }
            public string EmployeeNo { get; set; }
            public string LastName { get; set; }
            public string EIN { get; set; } 

            public DateTime CreatedOn { get; set; }

            /// <summary>
            /// Flattened from the nested W2PR object so it can be filtered directly.
            /// </summary>
            public string W2PR_ExemptCode { get; set; }                       

            /// <summary>
            /// Holds an array of terms; the address parts are coalesced to empty strings, while
            /// SSN, names, phone and email go in as they are.
            /// </summary>
            public string Query { get; set; }
        }

        public Employee_Search()
        {
            // Every employee maps to one entry; properties without an explicit name keep the
            // employee property name.
            Map = employees => from e in employees
                               select new 
                               {                                
                                   e.CompanyId,
                                   e.IsInactive,
                                   e.IsRegular,
                                   e.IsAgricultural,
                                   e.IsHousehold,
                                   e.IsShareholder,
                                   e.IsChauffeur,

                                   e.SSN,
                                   e.EmployeeNo,
                                   e.LastName,
                                   Street = e.PostalAddress.Street,
                                   e.EIN,

                                   e.CreatedOn,
                                   W2PR_ExemptCode = e.W2PR.ExemptCode,

                                   Query = new[] 
                                   { 
                                       e.SSN, e.EmployeeNo,
                                       e.FirstName, e.MiddleName, e.LastName, e.SecondLastName, 
                                       e.Phone, e.Email,
                                       e.PostalAddress.Street ?? "",
                                       e.PostalAddress.Urbanization ?? "",
                                       e.PostalAddress.City ?? "",
                                       e.PostalAddress.State ?? "",
                                       e.PostalAddress.Zip ?? "",
                                       e.PostalAddress.Country ?? "",
                                       e.PhysicalAddress.Street ?? "",
                                       e.PhysicalAddress.Urbanization ?? "",
                                       e.PhysicalAddress.City ?? "",
                                       e.PhysicalAddress.State ?? "",
                                       e.PhysicalAddress.Zip ?? "",
                                       e.PhysicalAddress.Country ?? ""
                                   }
                               };

            // Analyzed splits Query into terms, so a search can match a single word from any array
            // entry instead of a whole stored value.
            Index(x => x.Query, Raven.Abstractions.Indexing.FieldIndexing.Analyzed);
            // The analyzer is named by its assembly-qualified type, so that assembly has to be
            // loadable wherever the index runs.
            Analyze(x => x.Query, "Raven.Analyzers.SpecialCharacters.SpecialCharactersAnalyzer, Raven.Analyzers.SpecialCharacters");
        }
    }
}
