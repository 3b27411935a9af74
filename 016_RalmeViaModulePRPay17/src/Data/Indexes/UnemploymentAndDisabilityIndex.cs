using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;
using System;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class UnemploymentAndDisabilityIndex : AbstractIndexCreationTask<UnemploymentAndDisability, UnemploymentAndDisabilityIndex.Result>
    {
        public class Result
        {
            public string Id { get; set; }
            public string CompanyId { get; set; }
            public int Quarter { get; set; }
            public DateTime LastModified { get; set; }
        }
    }
}
