/*
 * Defines a RavenDB map index over IRS943X documents for list views, with a nested Result class
 * that gives queries typed property names for the indexed fields.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class IRS943XListIndex : AbstractIndexCreationTask<IRS943X>
    {
        public class Result
        {
            public String Id { get; set; }
            public String CompanyInformation_Id { get; set; }
            public Int32 Year { get; set; }
            public Boolean Amending943X { get; set; }
            public String AmendedDocumentId { get; set; }
            public Boolean Submitted { get; set; }
            public DateTime CreatedOn { get; set; }
        }

        public IRS943XListIndex()
        {
            // The nested CompanyInformation.Id is flattened into a top-level CompanyInformation_Id
            // field, named to match the Result property, so queries can filter by company without
            // reaching into the nested object.
            Map = forms => forms.Select(f => new { f.Id, CompanyInformation_Id = f.CompanyInformation.Id, f.Year, f.AmendedDocumentId, f.CreatedOn,f.Submitted});
        }
    }
}
