/*
 * Builds a RavenDB map-reduce index over W2C documents that yields one searchable row per company
 * and original employee Social Security value. The map flattens each document's nested Data fields
 * into top-level Data_ names. It also gathers names, Social Security values, employee number and
 * serial number into a Query array. The reduce collapses all rows sharing a company and original
 * Social Security value into the one with the latest CreatedOn. The constructor then sets numeric
 * sorting on SerialNumber and full-text analysis on Query, and queries read rows back shaped as
 * Result.
 */
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    /// <summary>
    /// The generic arguments tie the index to W2C source documents and to Result as the shape of
    /// the entries that queries return.
    /// </summary>
    public class W2CSearchIndex : AbstractIndexCreationTask<W2C, W2CSearchIndex.Result>
    {
        public W2CSearchIndex()
        {
            // Each projected name must match a Result property and the reduce output, because
            // RavenDB may feed reduce results back into the reduce; a rename here must be made in
            // all three places. The Query array lets one search term match either the original or
            // the corrected name and Social Security value. The serial number is turned into text
            // so it fits in the same string array.
            Map = w2CList => from w2C in w2CList
                             select new
                             {
                                 Id = w2C.Id,
                                 Amends = w2C.Amends,
                                 AmendedBy = w2C.AmendedBy,
                                 CompanyId = w2C.CompanyId,
                                 Data_EmployeeId = w2C.Data.EmployeeId,
                                 Data_OriginalEmployeeSocialSecurity = w2C.Data.OriginalEmployeeSocialSecurity,
                                 Data_CorrectEmployeeSocialSecurity = w2C.Data.CorrectEmployeeSocialSecurity,
                                 Data_EmployeeNumber = w2C.Data.EmployeeNumber,
                                 Data_OriginalEmployeeFirstName = w2C.Data.OriginalEmployeeFirstName,
                                 Data_OriginalEmployeeLastName = w2C.Data.OriginalEmployeeLastName,
                                 Data_CorrectEmployeeFirstName = w2C.Data.CorrectEmployeeFirstName,
                                 Data_CorrectEmployeeLastName = w2C.Data.CorrectEmployeeLastName,
                                 Data_EmployeeLocation = w2C.Data.EmployeeLocation,
                                 SerialNumber = w2C.SerialNumber,
                                 EFileConfirmationNumber = w2C.EFileConfirmationNumber,
                                 CreatedOn = w2C.CreatedOn,
                                 Query = new[]
                                 {
                                     w2C.Data.CorrectEmployeeFirstName,
                                     w2C.Data.CorrectEmployeeLastName,
                                     w2C.Data.CorrectEmployeeSocialSecurity,
                                     w2C.Data.OriginalEmployeeFirstName,
                                     w2C.Data.OriginalEmployeeLastName,
                                     w2C.Data.OriginalEmployeeSocialSecurity,
                                     w2C.Data.EmployeeNumber,
                                     w2C.SerialNumber.ToString()
                                 }
                             };

            // Two documents for the same company with the same original Social Security value land
            // in one group even when their corrected values differ.
            Reduce = results => from r in results
                                group r by new { r.CompanyId, r.Data_OriginalEmployeeSocialSecurity }
                                    into g
                                    select new
                                    {
                                        // Every field repeats the same pick: take the group's
                                        // largest CreatedOn, then the first row carrying it. For
                                        // example, rows created at times 1, 3 and 2 give a maximum
                                        // of 3, so each field comes from the row created at 3. A
                                        // group always has at least one row, so First finds a
                                        // match; when rows tie on the latest CreatedOn, the one
                                        // earliest in the group wins.
                                        Id = g.First(x => x.CreatedOn == g.Max(y=>y.CreatedOn)).Id,
                                        Amends = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).Amends,
                                        AmendedBy = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).AmendedBy,
                                        CompanyId = g.Key.CompanyId,
                                        CreatedOn = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).CreatedOn,
                                        Data_OriginalEmployeeFirstName = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).Data_OriginalEmployeeFirstName,
                                        Data_OriginalEmployeeLastName = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).Data_OriginalEmployeeLastName,
                                        Data_CorrectEmployeeFirstName = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).Data_CorrectEmployeeFirstName,
                                        Data_CorrectEmployeeLastName = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).Data_CorrectEmployeeLastName,
                                        Data_EmployeeId = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).Data_EmployeeId,
                                        Data_EmployeeLocation = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).Data_EmployeeLocation,
                                        Data_EmployeeNumber = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).Data_EmployeeNumber,
                                        Data_OriginalEmployeeSocialSecurity = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).Data_OriginalEmployeeSocialSecurity,
                                        Data_CorrectEmployeeSocialSecurity = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).Data_CorrectEmployeeSocialSecurity,
                                        SerialNumber = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).SerialNumber,
                                        EFileConfirmationNumber = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).EFileConfirmationNumber,
                                        Query = g.First(x => x.CreatedOn == g.Max(y => y.CreatedOn)).Query,
                                    };
            // A long sort compares serial numbers numerically, so 9 orders before 10, where a
            // plain string sort would put "10" first.
            Sort(x => x.SerialNumber, Raven.Abstractions.Indexing.SortOptions.Long);
            // Analyzed indexing splits Query values into terms, so a search can match a single
            // first or last name rather than only the whole stored value.
            Index(x => x.Query, Raven.Abstractions.Indexing.FieldIndexing.Analyzed);
        }

        /// <summary>
        /// This is the entry shape the reduce reads and writes and that queries return. CreatedOn
        /// stays a DateTime so the reduce can take its maximum. SerialNumber is read back as a
        /// string even though the index sorts it as a long.
        /// </summary>
        public class Result
        {
             public string Id { get; set; }
            public string Amends { get; set; }
            public string AmendedBy { get; set; }
            public string CompanyId { get; set; }
            public string Data_EmployeeId { get; set; }
            public string Data_OriginalEmployeeSocialSecurity { get; set; }
            public string Data_CorrectEmployeeSocialSecurity { get; set; }
            public string Data_EmployeeNumber { get; set; }
            public string Data_OriginalEmployeeFirstName { get; set; }
            public string Data_OriginalEmployeeLastName { get; set; }
            public string Data_CorrectEmployeeFirstName { get; set; }
            public string Data_CorrectEmployeeLastName { get; set; }
            public string Data_EmployeeLocation { get; set; }
            public string SerialNumber { get; set; }
            public string EFileConfirmationNumber { get; set; }
            public System.DateTime CreatedOn { get; set; }
            public string[] Query { get; set; }
        }
    }
}
