using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class IRS943XIndex : Raven.Client.Indexes.AbstractIndexCreationTask<IRS943X>
    {
        public class Result
        {
            public string CompanyInformation_Id { get; set; }
            public int Year { get; set; }
            public DateTime LastModified { get; set; }
        }
    }
}
