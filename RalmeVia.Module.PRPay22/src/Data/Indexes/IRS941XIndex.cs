/*
 * Defines a RavenDB index on 941-X forms that maps each form to its company id and quarter. The
 * nested Result class gives queries a typed view of these fields. LastModified appears in Result
 * but has no entry in the map.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class IRS941XIndex : Raven.Client.Indexes.AbstractIndexCreationTask<IRS941X>
    {
        public IRS941XIndex()
        {
            // The fields IRS941XQueryHandler filters on, the company id flattened from the form's
            // company information.
            Map = forms => from f in forms
                           select new
                           {
                               // The underscore name follows Raven's flattening of the nested
                               // CompanyInformation.Id path.
                               CompanyInformation_Id = f.CompanyInformation.Id,
                               f.Quarter
                           };
        }

        public class Result
        {
            public string CompanyInformation_Id { get; set; }
            public int Quarter { get; set; }
            public DateTime LastModified { get; set; }
        }
    }
}
