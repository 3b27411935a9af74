/*
 * Counts payments per company for each of eight informative types, using a RavenDB map-reduce
 * index. The map turns every payment into one entry holding its company and a 0-or-1 flag per
 * type. The reduce groups those entries by company and sums each flag into a per-company total.
 * Queries against the index read the totals through the nested Result shape.
 */
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    public class Stats_PaymentStatsReducer : AbstractIndexCreationTask<Payment, Stats_PaymentStatsReducer.Result>
    {
        public Stats_PaymentStatsReducer()
        {
            // Each flag is 1 only when the payment's type equals that flag's type. A payment of
            // any other type still yields an entry for its company, with every flag at 0.
            Map = payments => from p in payments
                              select new
                                         {
                                             // Map and reduce must emit the same field names and
                                             // types, because RavenDB may feed reduce output back
                                             // into reduce.
                                             CompanyId = p.CompanyId,
                                             I6ABCount =
                                                 p.InformativeTypeId == InformativeType.I480_6AB ? 1 : 0,
                                             I6CCount =
                                                 p.InformativeTypeId == InformativeType.I480_6C ? 1 : 0,
                                             I6DCount =
                                                 p.InformativeTypeId == InformativeType.I480_6D ? 1 : 0,
                                             I7Count =
                                                 p.InformativeTypeId == InformativeType.I480_7 ? 1 : 0,
                                             I7ACount =
                                                 p.InformativeTypeId == InformativeType.I480_7A ? 1 : 0,
                                             I7BCount =
                                                 p.InformativeTypeId == InformativeType.I480_7B ? 1 : 0,
                                             I7CCount =
                                                 p.InformativeTypeId == InformativeType.I480_7C ? 1 : 0,
                                             I7DCount =
                                                 p.InformativeTypeId == InformativeType.I480_7D ? 1 : 0,
                                         };
            // Summing 0/1 flags gives counts. For example, a company with two I480_7A payments and
            // one I480_6C payment reduces to I7ACount 2 and I6CCount 1, with the other counts at
            // 0.
            Reduce = results => from r in results
                                group r by new { r.CompanyId }
                                    into g
                                    select new
                                               {
                                                   // The grouping key is passed through unchanged so
                                                   // that re-reducing partial results merges them under
                                                   // the same company.
                                                   CompanyId = g.Key.CompanyId,
                                                   I6ABCount = g.Sum(i => i.I6ABCount),
                                                   I6CCount = g.Sum(i => i.I6CCount),
                                                   I6DCount = g.Sum(i => i.I6DCount),
                                                   I7Count = g.Sum(i => i.I7Count),
                                                   I7ACount = g.Sum(i => i.I7ACount),
                                                   I7BCount = g.Sum(i => i.I7BCount),
                                                   I7CCount = g.Sum(i => i.I7CCount),
                                                   I7DCount = g.Sum(i => i.I7DCount),
                                               };
        }
        
        /// <summary>
        /// Property names here must match the index output fields for query results to bind to
        /// them.
        /// </summary>
        public class Result
        {
            public string CompanyId { get; set; }
            public int I6ABCount { get; set; }
            public int I6CCount { get; set; }
            public int I6DCount { get; set; }
            public int I7Count { get; set; }
            public int I7ACount { get; set; }
            public int I7BCount { get; set; }
            public int I7CCount { get; set; }
            public int I7DCount { get; set; }
        }
    }
}
