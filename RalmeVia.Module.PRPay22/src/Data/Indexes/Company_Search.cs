using System;
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    /// <summary>
    /// Indexes all company related information for search.
    /// </summary>
    public class Company_Search : AbstractIndexCreationTask<Company, Company_Search.Result>
    {
        /// <summary>
        /// Initialize the search index for company.
        /// </summary>
        public Company_Search()
        {
            // Index all relevant company details
            Map = companies => from c in companies
                               select new
                               {
                                   // Every field in this projection must match a property name in
                                   // Result, because typed queries against the index resolve
                                   // fields through those names. HasQuarterLocked is true when any
                                   // one of the four quarters is locked, and it is false when
                                   // QuarterlyLockStatus is null. In Query, each contact property
                                   // becomes one space-separated string across all contacts, with
                                   // a null value turned into an empty word. For example, two
                                   // contacts named Ana and Luis give "Ana Luis". Address parts
                                   // that are null are mapped to empty strings. Contacts,
                                   // PostalAddress and PhysicalAddress are dereferenced without
                                   // any null check, unlike QuarterlyLockStatus.
                                   c.Id,
                                   c.Name,
                                   c.EIN,
                                   c.IsInactive,
                                   c.CreatedOn,
                                   HasQuarterLocked = c.QuarterlyLockStatus != null && (
                                        c.QuarterlyLockStatus.IsQuarter1Locked ||
                                        c.QuarterlyLockStatus.IsQuarter2Locked ||
                                        c.QuarterlyLockStatus.IsQuarter3Locked ||
                                        c.QuarterlyLockStatus.IsQuarter4Locked),
                                   Query = new[]
                                   {
                                       c.Name,
                                       c.CommercialName,
                                       c.EIN,
                                       c.Phone,
                                       c.Email,
                                       c.Web,
                                       c.Notes,
                                       String.Join(" ", c.Contacts.Select(x => x.FirstName ?? "").ToArray()),
                                       String.Join(" ", c.Contacts.Select(x => x.MiddleName ?? "").ToArray()),
                                       String.Join(" ", c.Contacts.Select(x => x.LastName ?? "").ToArray()),
                                       String.Join(" ", c.Contacts.Select(x => x.SecondLastName ?? "").ToArray()),
                                       String.Join(" ", c.Contacts.Select(x => x.MainPhone ?? "").ToArray()),
                                       String.Join(" ", c.Contacts.Select(x => x.Title ?? "").ToArray()),
                                       String.Join(" ", c.Contacts.Select(x => x.IRSPIN ?? "").ToArray()),
                                       c.PostalAddress.Street ?? "",
                                       c.PostalAddress.Urbanization ?? "",
                                       c.PostalAddress.City ?? "",
                                       c.PostalAddress.State ?? "",
                                       c.PostalAddress.Zip ?? "",
                                       c.PostalAddress.Country ?? "",
                                       c.PhysicalAddress.Street ?? "",
                                       c.PhysicalAddress.Urbanization ?? "",
                                       c.PhysicalAddress.City ?? "",
                                       c.PhysicalAddress.State ?? "",
                                       c.PhysicalAddress.Zip ?? "",
                                       c.PhysicalAddress.Country ?? ""
                                   }
                               };

            // Query is marked Analyzed so its text is split into words and each word can be
            // matched on its own, which gives the full-text search. All the other fields keep the
            // default indexing, so they only match whole values. Result.Query is a single string
            // while the map emits an array of strings, so it exists only for querying by field
            // name and is not meant to be read back as a stored value.
            Index(x => x.Query, Raven.Abstractions.Indexing.FieldIndexing.Analyzed);
        }

        /// <summary>
        /// Company index result.
        /// </summary>
        public class Result
        {
            /// <summary>
            /// Gets or sets the company identifier.
            /// </summary>
            /// <value>
            /// The company identifier.
            /// </value>
            public string Id { get; set; }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>
            /// The name.
            /// </value>
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the company EIN.
            /// </summary>
            /// <value>
            /// The company EIN.
            /// </value>
            public string EIN { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this company is inactive.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this company is inactive; otherwise, <c>false</c>.
            /// </value>
            public bool IsInactive { get; set; }

            /// <summary>
            /// Gets or sets the date the company was created on.
            /// </summary>
            /// <value>
            /// The created on.
            /// </value>
            public DateTime CreatedOn { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this company has a locked quarter.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this company has a locked quarter; otherwise, <c>false</c>.
            /// </value>
            public bool HasQuarterLocked { get; set; }

            /// <summary>
            /// Gets or sets the query.
            /// </summary>
            /// <value>
            /// The query.
            /// </value>
            public string Query { get; set; }
        }
    }
}
