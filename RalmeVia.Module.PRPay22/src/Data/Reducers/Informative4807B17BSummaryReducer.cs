/*
 * Builds a RavenDB map-reduce index over Informative4807B documents that totals, per company, the
 * 17% tax withheld on interest and on distributions, along with a document count. The map keeps
 * only numbered, non-deleted documents not superseded by an amendment and emits one row per
 * document. The reduce groups those rows by company, sums the withheld amounts and keeps the
 * newest creation date. Queries read the totals through the nested Result shape, whose property
 * names have to match what both map and reduce emit.
 */
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Models.I480;
using Raven.Client.Indexes;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    public class Informative4807B17BSummaryReducer : AbstractIndexCreationTask<Informative4807B, Informative4807B17BSummaryReducer.Result>
    {
        /// <summary>
        /// Shape of each index entry. RavenDB can run Reduce again on its own output, so Map and
        /// Reduce must produce the same set of properties.
        /// </summary>
        public class Result
        {
            #region General
            public string CompanyId { get; set; }
            public string ContractorId { get; set; }

            public DateTime CreatedOn { get; set; }

            public decimal Interests17Prc { get; set; }

            public decimal IncomeFromSourcesWithingPr17Prc { get; set; }

            /// <summary>
            /// Map rows set this to 0. The reduce fills it with the sum of both 17% withheld
            /// amounts, so it only carries a value on reduced entries.
            /// </summary>
            public decimal SubtotalTaxWithheldEducationalContributionAccounts { get; set; }

            public decimal TotalTaxWithheld { get; set; }

            public decimal TaxWithheldJanuary { get; set; }

            public decimal TaxWithheldFebruary { get; set; }

            public decimal TaxWithheldMarch { get; set; }

            public decimal TaxWithheldApril { get; set; }

            public decimal TaxWithheldMay { get; set; }

            public decimal TaxWithheldJune { get; set; }

            public decimal TaxWithheldJuly { get; set; }

            public decimal TaxWithheldAugust { get; set; }

            public decimal TaxWithheldSeptember { get; set; }

            public decimal TaxWithheldOctober { get; set; }

            public decimal TaxWithheldNovember { get; set; }

            public decimal TaxWithheldDecember { get; set; }

            /// <summary>
            /// Each map row contributes 1, so after reducing this equals the number of qualifying
            /// documents for the company.
            /// </summary>
            public int TotalCount { get; set; }

            #endregion
        }

        public Informative4807B17BSummaryReducer()
        {
            // Filter: SerialNumber must be positive, the document type must not be Deleted
            // (compared as ints), and AmendedBy must be blank, so documents that an amendment has
            // replaced are left out.
            Map = list => from inf in list
                          where inf.SerialNumber > 0
                          && (int)inf.DocumentType != (int)DocumentType.Deleted
                          && string.IsNullOrWhiteSpace(inf.AmendedBy)
                          select new
                          {
                              CompanyId = inf.CompanyId,
                              CreatedOn = inf.CreatedOn,
                              Interests17Prc = inf.Data.Amount.TaxWithheldInterest,
                              IncomeFromSourcesWithingPr17Prc = inf.Data.Amount.TaxWithheldDistributions,
                              SubtotalTaxWithheldEducationalContributionAccounts = 0,
                              TotalCount = 1,

                              TaxWithheldJanuary = inf.MonthlySummary.TaxWithheldJanuary,
                              inf.MonthlySummary.TaxWithheldFebruary,
                              inf.MonthlySummary.TaxWithheldMarch,
                              inf.MonthlySummary.TaxWithheldApril,
                              inf.MonthlySummary.TaxWithheldMay,
                              inf.MonthlySummary.TaxWithheldJune,
                              inf.MonthlySummary.TaxWithheldJuly,
                              inf.MonthlySummary.TaxWithheldAugust,
                              inf.MonthlySummary.TaxWithheldSeptember,
                              inf.MonthlySummary.TaxWithheldOctober,
                              inf.MonthlySummary.TaxWithheldNovember,
                              inf.MonthlySummary.TaxWithheldDecember

                          };

            // Raven may re-reduce rows it has already reduced, so every field is recomputed from
            // summable inputs. For example, rows with interests 10 and 20 and distributions 5 and
            // 0 reduce to Interests17Prc 30, IncomeFromSourcesWithingPr17Prc 5, a subtotal of 35
            // and TotalCount 2. Feeding that row back in gives the same result.
            Reduce = results => from r in results.OrderBy(x => x.CreatedOn)
                                group r by new { r.CompanyId } into g
                                let latest = g.OrderByDescending(x => x.CreatedOn).First()
                                select new
                                {
                                    // CreatedOn comes from the group's newest row, so the entry
                                    // reports the latest creation date rather than an aggregate.
                                    CompanyId = g.Key.CompanyId,
                                    CreatedOn = latest.CreatedOn,
                                    Interests17Prc = g.Sum(x => x.Interests17Prc),
                                    IncomeFromSourcesWithingPr17Prc = g.Sum(x => x.IncomeFromSourcesWithingPr17Prc),
                                    SubtotalTaxWithheldEducationalContributionAccounts = g.Sum(x => x.Interests17Prc+x.IncomeFromSourcesWithingPr17Prc),
                                    TaxWithheldJanuary = 0,
                                    TaxWithheldFebruary = 0,
                                    TaxWithheldMarch = 0,
                                    TaxWithheldApril = 0,
                                    TaxWithheldMay = 0,
                                    TaxWithheldJune = 0,
                                    TaxWithheldJuly = 0,
                                    TaxWithheldAugust = 0,
                                    TaxWithheldSeptember = 0,
                                    TaxWithheldOctober = 0,
                                    TaxWithheldNovember = 0,
                                    TaxWithheldDecember = 0,
                                    TotalCount = g.Sum(x => x.TotalCount)
                                };
        }

    }

}
