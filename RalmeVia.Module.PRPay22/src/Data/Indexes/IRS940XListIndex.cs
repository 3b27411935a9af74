/*
 * Defines a RavenDB map index over IRS940 documents for list views, with a nested Result class
 * that gives queries typed property names for the indexed fields.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class IRS940XListIndex : AbstractIndexCreationTask<IRS940>
    {
        public class Result
        {
            public string Id { get; set; }
            public string CompanyId { get; set; }
            public int Year { get; set; }
            public bool Amending940X { get; set; }
            public string AmendedBy { get; set; }
            public string Amends { get; set; }
            public bool Submitted { get; set; }
            public DateTime CreatedOn { get; set; }
        }

        public IRS940XListIndex()
        {
            // Each IRS940 document yields one index entry, and AmendedBy and Amends are indexed
            // alongside Submitted and CreatedOn so that list queries can filter and sort on them.
            Map = forms => forms.Select(f => new { f.Id, f.CompanyId, f.Year, f.AmendedBy, f.Amends, f.CreatedOn, f.Submitted });
        }
    }
}
