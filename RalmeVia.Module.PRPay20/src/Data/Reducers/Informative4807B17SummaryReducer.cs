/*
 * Builds a RavenDB map-reduce index that totals withheld tax per company across Informative4807
 * documents. The map turns each document with a positive SerialNumber into one row of amounts. For
 * documents whose DocumentType is Deleted, that row has every amount and the count set to zero.
 * The reduce groups the rows by CompanyId, sums each amount, each month and the count, and then
 * recomputes Total from the six category sums. Queries against the index read the reduced rows
 * through the nested Result class.
 */
using RalmeVia.Module.PRPay20.Data.Entities.Informatives;
using Raven.Client.Indexes;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay20.Data.Reducers
{
    /// <summary>
    /// The second type argument, Result, is the row type that queries on this index are typed with.
    /// </summary>
    public class Informative4807B17SummaryReducer : AbstractIndexCreationTask<Informative4807, Informative4807B17SummaryReducer.Result>
    {
        /// <summary>
        /// Only assigns Map and Reduce. Both are expression trees that the database server
        /// translates and runs, so they must keep to constructs the server can translate.
        /// </summary>
        public Informative4807B17SummaryReducer()
        {
            // Rows with a SerialNumber of zero or less are dropped entirely. Deleted documents
            // still emit a row of zeros, so a company whose only documents are deleted still
            // appears, with zero totals and a TotalCount of 0. The projection lists the same
            // members as the reduce output because the reduce can run again over its own results.
            this.Map = list => list
                            .Where(inf => inf.SerialNumber > 0)
                            .Select(inf => new
                            {
                                inf.CompanyId,
                                Interests17Prc = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.Amount.TaxWithheldFromInterest,
                                IncomeFromSourcesWithingPr17Prc = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico,
                                IncomeFromGovermentPensioners = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.Amount.TaxWithheldIncomeFromGovernmentPensioners,
                                IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.Amount.TaxWithheldEconomicEmergency,
                                Nonresidents = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.Amount.TaxWithheldSourceNonResidents,
                                PenaltyWithheld = inf.DocumentType == DocumentType.Deleted ? 0 : inf.Data.Amount.PenaltyWithheld,
                                Total = 0,
                                TotalCount = inf.DocumentType == DocumentType.Deleted ? 0 : 1,
                                TaxWithheldJanuary = inf.DocumentType == DocumentType.Deleted ? 0 : inf.MonthlySummary.TaxWithheldJanuary,
                                TaxWithheldFebruary = inf.DocumentType == DocumentType.Deleted ? 0 : inf.MonthlySummary.TaxWithheldFebruary,
                                TaxWithheldMarch = inf.DocumentType == DocumentType.Deleted ? 0 : inf.MonthlySummary.TaxWithheldMarch,
                                TaxWithheldApril = inf.DocumentType == DocumentType.Deleted ? 0 : inf.MonthlySummary.TaxWithheldApril,
                                TaxWithheldMay = inf.DocumentType == DocumentType.Deleted ? 0 : inf.MonthlySummary.TaxWithheldMay,
                                TaxWithheldJune = inf.DocumentType == DocumentType.Deleted ? 0 : inf.MonthlySummary.TaxWithheldJune,
                                TaxWithheldJuly = inf.DocumentType == DocumentType.Deleted ? 0 : inf.MonthlySummary.TaxWithheldJuly,
                                TaxWithheldAugust = inf.DocumentType == DocumentType.Deleted ? 0 : inf.MonthlySummary.TaxWithheldAugust,
                                TaxWithheldSeptember = inf.DocumentType == DocumentType.Deleted ? 0 : inf.MonthlySummary.TaxWithheldSeptember,
                                TaxWithheldOctober = inf.DocumentType == DocumentType.Deleted ? 0 : inf.MonthlySummary.TaxWithheldOctober,
                                TaxWithheldNovember = inf.DocumentType == DocumentType.Deleted ? 0 : inf.MonthlySummary.TaxWithheldNovember,
                                TaxWithheldDecember = inf.DocumentType == DocumentType.Deleted ? 0 : inf.MonthlySummary.TaxWithheldDecember
                            });

            // Total is built from the six category fields of each input row, not by summing
            // x.Total. That lets the map emit Total as 0, and a re-reduce over rows that are
            // already reduced still gives the right figure. Example: two rows with Interests17Prc
            // of 10 and 5 and PenaltyWithheld of 2 and 0 give Total 12 + 5 = 17. Re-reducing that
            // single row (Interests17Prc 15, PenaltyWithheld 2) again gives 17.
            this.Reduce = results => from r in results
                                     group r by new { r.CompanyId } into g
                                     select new
                                     {
                                         // The grouping key is CompanyId alone, so all of a
                                         // company's qualifying documents fold into one row.
                                         CompanyId = g.Key.CompanyId,
                                         Interests17Prc = g.Sum(x => x.Interests17Prc),
                                         IncomeFromSourcesWithingPr17Prc = g.Sum(x => x.IncomeFromSourcesWithingPr17Prc),
                                         IncomeFromGovermentPensioners = g.Sum(x => x.IncomeFromGovermentPensioners),
                                         IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency = g.Sum(x => x.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency),
                                         Nonresidents = g.Sum(x => x.Nonresidents),
                                         PenaltyWithheld = g.Sum(x => x.PenaltyWithheld),
                                         Total = g.Sum(x => (x.Interests17Prc + x.IncomeFromSourcesWithingPr17Prc + x.IncomeFromGovermentPensioners + x.IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency + x.Nonresidents + x.PenaltyWithheld)),
                                         TaxWithheldJanuary = g.Sum(x => x.TaxWithheldJanuary),
                                         TaxWithheldFebruary = g.Sum(x => x.TaxWithheldFebruary),
                                         TaxWithheldMarch = g.Sum(x => x.TaxWithheldMarch),
                                         TaxWithheldApril = g.Sum(x => x.TaxWithheldApril),
                                         TaxWithheldMay = g.Sum(x => x.TaxWithheldMay),
                                         TaxWithheldJune = g.Sum(x => x.TaxWithheldJune),
                                         TaxWithheldJuly = g.Sum(x => x.TaxWithheldJuly),
                                         TaxWithheldAugust = g.Sum(x => x.TaxWithheldAugust),
                                         TaxWithheldSeptember = g.Sum(x => x.TaxWithheldSeptember),
                                         TaxWithheldOctober = g.Sum(x => x.TaxWithheldOctober),
                                         TaxWithheldNovember = g.Sum(x => x.TaxWithheldNovember),
                                         TaxWithheldDecember = g.Sum(x => x.TaxWithheldDecember),
                                         TotalCount = g.Sum(x => x.TotalCount)
                                     };
        }

        /// <summary>
        /// Row type of the reduced index. Its property names must match the anonymous members
        /// produced by Map and Reduce for their values to be filled in.
        /// </summary>
        public class Result
        {
            public string CompanyId { get; set; }
            public string ContractorId { get; set; }
            public DocumentType DocumentType { get; set; }
            public DateTime CreatedOn { get; set; }

            /// <summary>
            /// The six category amounts. Each is the per-company sum of the matching Data.Amount
            /// withholding field, with deleted documents counting as zero.
            /// </summary>
            public decimal Interests17Prc { get; set; }
            public decimal IncomeFromSourcesWithingPr17Prc { get; set; }
            public decimal IncomeFromGovermentPensioners { get; set; }
            public decimal IncomeFromEligibleDistributionsReasonExtremeEconomicEmergency { get; set; }
            public decimal Nonresidents { get; set; }
            public decimal PenaltyWithheld { get; set; }
            /// <summary>
            /// Sum of the six category amounts above. The monthly figures are not part of it.
            /// </summary>
            public decimal Total { get; set; }

            /// <summary>
            /// Per-month sums taken from each document's MonthlySummary, kept separate from the
            /// category totals and from Total.
            /// </summary>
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
            /// Count of the company's non-deleted documents that have a positive SerialNumber. For
            /// example, three documents of which one is deleted give 2.
            /// </summary>
            public int TotalCount { get; set; }
        }
    }
}
