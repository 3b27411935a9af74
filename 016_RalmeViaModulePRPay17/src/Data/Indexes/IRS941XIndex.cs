using RalmeVia.Module.PRPay22.Data.Entities;
using System;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class IRS941XIndex : Raven.Client.Indexes.AbstractIndexCreationTask<IRS941X>
    {
        public class Result
        {
            public string CompanyInformation_Id { get; set; }
            public int Quarter { get; set; }
            public DateTime LastModified { get; set; }
        }
    }
}
