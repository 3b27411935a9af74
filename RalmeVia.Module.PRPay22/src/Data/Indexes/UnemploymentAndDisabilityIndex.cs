/*
 * Indexes unemployment and disability forms by company, quarter and year. Result gives queries a
 * typed view of these fields. Result has no Year property, and it adds Id and LastModified, which
 * the map does not emit.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using Raven.Client.Indexes;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Data.Indexes
{
    public class UnemploymentAndDisabilityIndex : AbstractIndexCreationTask<UnemploymentAndDisability, UnemploymentAndDisabilityIndex.Result>
    {
        public UnemploymentAndDisabilityIndex()
        {
            // The fields UnemploymentAndDisabilityQuery and the last-modified query filter on.
            Map = forms => from f in forms
                           select new
                           {
                               f.CompanyId,
                               f.Quarter,
                               f.Year
                           };
        }

        public class Result
        {
            public string Id { get; set; }
            public string CompanyId { get; set; }
            public int Quarter { get; set; }
            public DateTime LastModified { get; set; }
        }
    }
}
