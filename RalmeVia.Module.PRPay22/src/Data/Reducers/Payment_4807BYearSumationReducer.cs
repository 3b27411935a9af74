/*
 * Builds a RavenDB map-reduce index that totals tax withheld on 480.7B informative payments. The
 * map keeps only payments whose informative type is I480_7B and projects their withheld interest
 * and distribution amounts. The reduce sums those amounts for each company, contractor and pay
 * date, and its output has the same shape as the map output so RavenDB can reduce the results
 * again.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    public class Payment_4807BYearSumationReducer : AbstractIndexCreationTask<Payment, Payment_4807BYearSumationReducer.Result>
    {
        public Payment_4807BYearSumationReducer()
        {
            // The casts to I480_7B depend on the where clause, which admits only 480.7B payments.
            Map = payrolls => from p in payrolls
                              where p.InformativeTypeId == InformativeType.I480_7B
                              select new
                              {
                                  CompanyId        = p.CompanyId,
                                  ContractorId     = p.ContractorId,
                                  PayDate          = p.PayDate,
                                  InformativeTypeId = p.InformativeTypeId,
                                  Interests17Prc            = ((I480_7B)p.Informative).Amount.TaxWithheldInterest,
                                  IncomeFromSourcesWithingPr17Prc = ((I480_7B)p.Informative).Amount.TaxWithheldDistributions,
                                  SubtotalTaxWithheldEducationalContributionAccounts = 0
                              };

            // The subtotal is recomputed from the two summed fields rather than from earlier
            // subtotals, so re-reducing stays correct. For example, 10+5 and 20+0 give 30, 5 and
            // 35.
            Reduce = results => from r in results
                                group r by new { r.CompanyId, r.ContractorId, r.PayDate } into g
                                select new
                                {
                                    CompanyId            = g.Key.CompanyId,
                                    ContractorId         = g.Key.ContractorId,
                                    PayDate              = g.Select(x => x.PayDate).Last(),
                                    InformativeTypeId    = g.Select(x => x.InformativeTypeId).Last(),
                                    Interests17Prc                = g.Sum(a => a.Interests17Prc),
                                    IncomeFromSourcesWithingPr17Prc = g.Sum(a => a.IncomeFromSourcesWithingPr17Prc),
                                    SubtotalTaxWithheldEducationalContributionAccounts = g.Sum(a => a.Interests17Prc + a.IncomeFromSourcesWithingPr17Prc)
                                };
        }

        /// <summary>
        /// Property names must match the anonymous objects emitted by both the map and the reduce.
        /// </summary>
        public class Result
        {
            public string CompanyId { get; set; }
            public string ContractorId { get; set; }
            public DateTime PayDate { get; set; }
            public RalmeVia.Module.PRPay22.Data.Enums.InformativeType InformativeTypeId { get; set; }
            public decimal Interests17Prc { get; set; }
            public decimal IncomeFromSourcesWithingPr17Prc { get; set; }
            public decimal SubtotalTaxWithheldEducationalContributionAccounts { get; set; }
            public decimal TotalTaxWithheld { get; set; }
        }
    }
}
