/*
 * Builds a RavenDB map/reduce index that sums Informative4807B documents per company. The map
 * skips documents whose SerialNumber is not positive and turns each remaining one into a row
 * holding withheld interest, withheld distributions and a count. The reduce groups those rows by
 * CompanyId and adds them up, deriving the subtotal from the two withheld sums.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay18.Data.Entities.Informatives;
using Raven.Client.Indexes;
namespace RalmeVia.Module.PRPay18.Data.Reducers
{
    public class Informative4807B17BSummaryReducer : AbstractIndexCreationTask<Informative4807B,
        Informative4807B17BSummaryReducer.Result>
    {
        public Informative4807B17BSummaryReducer()
        {
            // Deleted documents still emit a row, but with zero amounts and a zero count, so they
            // leave the company totals unchanged.
            Map = list => from inf in list
                          where inf.SerialNumber > 0
                          select new Result
                          {
                              CompanyId = inf.CompanyId,
                              Interests17Prc = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.Amount.TaxWithheldInterest,
                              IncomeFromSourcesWithingPr17Prc = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.Amount.TaxWithheldDistributions,
                              SubtotalTaxWithheldEducationalContributionAccounts = 0,
                              TotalCount = inf.DocumentType != DocumentType.Deleted ? 1 : 0
                          };

            Reduce = results => from result in results
                                group result by new {result.CompanyId}
                                into g
                                select new
                                {
                                    g.Key.CompanyId,
                                    Interests17Prc = g.Sum(x => x.Interests17Prc),
                                    IncomeFromSourcesWithingPr17Prc = g.Sum(x => x.IncomeFromSourcesWithingPr17Prc),
                                    SubtotalTaxWithheldEducationalContributionAccounts = g.Sum(x => x.IncomeFromSourcesWithingPr17Prc + x.Interests17Prc),
                                    TotalCount = g.Sum(x => x.TotalCount)
                                };
        }

        public class Result
        {
            public string CompanyId { get; set; }  
            public string ContractorId { get; set; }
            public DocumentType DocumentType { get; set; }
            public DateTime CreatedOn { get; set; }
            public decimal Interests17Prc { get; set; }
            public decimal IncomeFromSourcesWithingPr17Prc { get; set; }
            public decimal SubtotalTaxWithheldEducationalContributionAccounts { get; set; }
            public decimal TotalTaxWithheld { get; set; }

            public int TotalCount { get; set; }
        }
    }
}
