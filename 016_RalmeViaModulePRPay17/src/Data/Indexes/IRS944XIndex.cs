using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class IRS944XIndex : Raven.Client.Indexes.AbstractIndexCreationTask<IRS944X>
    {
        public class Result
        {
            public string CompanyInformation_Id { get; set; }
            public int Year { get; set; }
            public DateTime LastModified { get; set; }
        }
    }
}
