/*
 * Builds a RavenDB map-reduce index that totals W2 amounts per company. The map turns each W2 into
 * one row with its CompanyId, the amounts from its Data and a Count of 1. The reduce groups rows
 * by CompanyId and sums every field.
 */
namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    using System.Linq;
    using Raven.Client.Indexes;
    using Entities;

    public class H499R3Reducer : AbstractIndexCreationTask<W2, H499R3Reducer.Result>
    {
        /// <summary>
        /// Property names must match the anonymous objects in Map and Reduce, so that RavenDB can
        /// bind the stored index entries to this type.
        /// </summary>
        public class Result
        {
            public string CompanyId { get; set; }
            public decimal Wages { get; set; }
            public decimal Commissions { get; set; }
            public decimal Allowances { get; set; }
            public decimal Tips { get; set; }
            public decimal Total { get; set; }
            public decimal Reimbursement { get; set; }
            public decimal Withholding { get; set; }
            public decimal OtherRetirement { get; set; }
            public decimal CODA401K { get; set; }
            public decimal Law324 { get; set; }
            public decimal SavingProgram { get; set; }
            /// <summary>
            /// Number of W2 documents folded into the row.
            /// </summary>
            public int Count { get; set; }
        }

        public H499R3Reducer()
        {
            // Count = 1 lets the reduce count documents by summing.
            Map = w2S => w2S.Select(w2 => new
            {
                w2.CompanyId,
                w2.Data.Wages,
                w2.Data.Commissions,
                w2.Data.Allowances,
                w2.Data.Tips,
                w2.Data.Total,
                w2.Data.Reimbursement,
                w2.Data.Withholding,
                w2.Data.OtherRetirement,
                w2.Data.CODA401K,
                w2.Data.Law324,
                w2.Data.SavingProgram,
                Count = 1
            });

            // RavenDB may reduce its own output again, so the output keeps the map's shape and
            // Count is summed rather than taken from g.Count(). For example, three W2s with wages
            // 100, 200 and 300 reduced in batches of two and one give 300 with Count 2 and 300
            // with Count 1, then 600 with Count 3.
            Reduce = results => from r in results
                                group r by new { r.CompanyId }
                                    into g
                                    select new
                                    {
                                        g.Key.CompanyId,
                                        Wages = g.Sum(s => s.Wages),
                                        Commissions = g.Sum(s => s.Commissions),
                                        Allowances = g.Sum(s => s.Allowances),
                                        Tips = g.Sum(s => s.Tips),
                                        Total = g.Sum(s => s.Total),
                                        Reimbursement = g.Sum(s => s.Reimbursement),
                                        Withholding = g.Sum(s => s.Withholding),
                                        OtherRetirement = g.Sum(s => s.OtherRetirement),
                                        CODA401K = g.Sum(s => s.CODA401K),
                                        Law324 = g.Sum(s => s.Law324),
                                        SavingProgram = g.Sum(s => s.SavingProgram),
                                        Count = g.Sum(s => s.Count)
                                    };
        }
    }
}
