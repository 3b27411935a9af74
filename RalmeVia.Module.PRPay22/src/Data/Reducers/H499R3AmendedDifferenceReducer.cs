/*
 * Builds a RavenDB map-reduce index that totals, per company, the amount differences recorded on
 * W2C documents that have not been amended by another form. The map emits one entry per qualifying
 * W2C, with null differences counted as zero and a count of one. The reduce groups those entries
 * by company and sums every amount and the count into one Result.
 */
namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    using Entities;
    using Raven.Client.Indexes;
    using System.Linq;

    /// <summary>
    /// Queries against this index return Result rows, one per CompanyId, with fields named the same
    /// as the anonymous objects that the map and reduce build.
    /// </summary>
    public class H499R3AmendedDifferenceReducer : AbstractIndexCreationTask<W2C, H499R3AmendedDifferenceReducer.Result>
    {
        #region Constructors

        public H499R3AmendedDifferenceReducer()
        {
            // Only forms whose AmendedBy is null or empty are indexed. An empty and a null value
            // are treated the same, so a form with either counts as the latest in its chain.
            Map = w2Cs => from w2C in w2Cs
                          where w2C.AmendedBy == "" || w2C.AmendedBy == null
                          select new 
                          { 
                              w2C.CompanyId,
                              LatestForm = w2C.AmendedBy == "" || w2C.AmendedBy == null,
                              Wages = w2C.Data.Wages.Difference.HasValue ? w2C.Data.Wages.Difference : 0,
                              Commissions = w2C.Data.Commissions.Difference.HasValue ? w2C.Data.Commissions.Difference : 0,
                              Allowances = w2C.Data.Allowances.Difference.HasValue ? w2C.Data.Allowances.Difference : 0,
                              Tips = w2C.Data.Tips.Difference.HasValue ? w2C.Data.Tips.Difference : 0,
                              Total = w2C.Data.Total.Difference.HasValue ? w2C.Data.Total.Difference : 0,
                              Reimbursement = w2C.Data.Reimbursement.Difference.HasValue ? w2C.Data.Reimbursement.Difference : 0,
                              Withholding = w2C.Data.Withholding.Difference.HasValue ? w2C.Data.Withholding.Difference : 0,
                              OtherRetirement = w2C.Data.OtherRetirement.Difference.HasValue ? w2C.Data.OtherRetirement.Difference : 0,
                              CODA401K = w2C.Data.CODA401K.Difference.HasValue ? w2C.Data.CODA401K.Difference : 0,
                              Law324 = w2C.Data.Law324.Difference.HasValue ? w2C.Data.Law324.Difference : 0,
                              SavingProgram = w2C.Data.SavingProgram.Difference.HasValue ? w2C.Data.SavingProgram.Difference : 0,
                              Count = 1
                          };

            // RavenDB may run the reduce again on its own earlier output. The reduce therefore
            // filters and groups on fields that the map and the reduce both emit with the same
            // names.
            Reduce = results => from r in results
                                where r.LatestForm
                                group r by new { r.CompanyId } 
                                into g
                                select new
                                {
                                    g.Key.CompanyId,
                                    LatestForm = true,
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

        #endregion Constructors

        #region Nested Types

        public class Result
        {
            #region Properties

            public decimal Allowances { get; set; }
            public decimal CODA401K { get; set; }
            public string CompanyId { get; set; }
            public decimal Commissions { get; set; }
            /// <summary>
            /// Number of unamended W2C forms that make up this company's totals.
            /// </summary>
            public int Count { get; set; }
            public bool LatestForm { get; set; }
            public decimal Law324 { get; set; }
            public decimal OtherRetirement { get; set; }
            public decimal Reimbursement { get; set; }
            public decimal SavingProgram { get; set; }
            public decimal Tips { get; set; }
            public decimal Total { get; set; }
            public decimal Wages { get; set; }
            public decimal Withholding { get; set; }

            #endregion Properties
        }

        #endregion Nested Types
    }
}
