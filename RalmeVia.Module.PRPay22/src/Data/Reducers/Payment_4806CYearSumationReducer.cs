/*
 * Builds a RavenDB map-reduce index that totals the 480.6C informative amounts on payments. The
 * map keeps only payments whose InformativeTypeId is I480_6C and flattens the nested AmountPaid
 * and AmountWithheld values into one flat row per payment. The reduce groups those rows by
 * company, contractor and pay date and sums every amount. Because RavenDB may feed reduce output
 * back into the reduce, the map row, the reduce row and Result all carry the same fields.
 */
using System;
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    /// <summary>
    /// Index definition over Payment documents whose query results are read as Result rows.
    /// </summary>
    public class Payment_4806CYearSumationReducer : AbstractIndexCreationTask<Payment, Payment_4806CYearSumationReducer.Result>
    {
        /// <summary>
        /// Map and Reduce are set here, so the index definition is complete once an instance is
        /// constructed.
        /// </summary>
        public Payment_4806CYearSumationReducer()
        {
            // The where clause runs before the select. Every cast to I480_6C below therefore only
            // sees payments tagged I480_6C, and relies on their Informative being that type.
            Map = payrolls => from p in payrolls
                              where p.InformativeTypeId == InformativeType.I480_6C
                              select new
                                  {
                                      // These four fields are copied unchanged. CompanyId,
                                      // ContractorId and PayDate become the grouping key in the
                                      // reduce.
                                      p.CompanyId,
                                      p.ContractorId,
                                      p.PayDate,
                                      p.InformativeTypeId,
                                      ((I480_6C)p.Informative).DividendsPercent,
                                      ((I480_6C)p.Informative).RoyaltiesPercent,
                                      AmountPaidCompensationPaidByIntlAsscFedSportTeam = ((I480_6C)p.Informative).AmountPaid.CompensationPaidByIntlAsscFedSportTeam,
                                      AmountPaidDividends = ((I480_6C)p.Informative).AmountPaid.Dividends,
                                      AmountPaidInterest = ((I480_6C)p.Informative).AmountPaid.Interest,
                                      AmountPaidOthers = ((I480_6C)p.Informative).AmountPaid.Others,
                                      AmountPaidPublicShows = ((I480_6C)p.Informative).AmountPaid.PublicShows,
                                      AmountPaidRents = ((I480_6C)p.Informative).AmountPaid.Rents,
                                      AmountPaidRoyalties = ((I480_6C)p.Informative).AmountPaid.Royalties,
                                      AmountPaidRoyaltiesGreater10Pct = ((I480_6C)p.Informative).AmountPaid.RoyaltiesGreater10Pct,
                                      AmountPaidSalariesWagesCompensations = ((I480_6C)p.Informative).AmountPaid.SalariesWagesCompensations,
                                      AmountPaidServicesRenderedIndependentContractors = ((I480_6C)p.Informative).AmountPaid.ServicesRenderedIndependentContractors,
                                      AmountPaidSaleOfProperty = ((I480_6C)p.Informative).AmountPaid.SaleOfProperty,
                                      AmountPaidTotal = ((I480_6C)p.Informative).AmountPaid.Total,

                                      AmountWithheldCompensationPaidByIntlAsscFedSportTeam = ((I480_6C)p.Informative).AmountWithheld.CompensationPaidByIntlAsscFedSportTeam,
                                      AmountWithheldDividends = ((I480_6C)p.Informative).AmountWithheld.Dividends,
                                      AmountWithheldInterest = ((I480_6C)p.Informative).AmountWithheld.Interest,
                                      AmountWithheldOthers = ((I480_6C)p.Informative).AmountWithheld.Others,
                                      AmountWithheldPublicShows = ((I480_6C)p.Informative).AmountWithheld.PublicShows,
                                      AmountWithheldRents = ((I480_6C)p.Informative).AmountWithheld.Rents,
                                      AmountWithheldRoyalties = ((I480_6C)p.Informative).AmountWithheld.Royalties,
                                      AmountWithheldRoyaltiesGreater10Pct = ((I480_6C)p.Informative).AmountWithheld.RoyaltiesGreater10Pct,
                                      AmountWithheldSalariesWagesCompensations = ((I480_6C)p.Informative).AmountWithheld.SalariesWagesCompensations,
                                      AmountWithheldServicesRenderedIndependentContractors = ((I480_6C)p.Informative).AmountWithheld.ServicesRenderedIndependentContractors,
                                      AmountWithheldSaleOfProperty = ((I480_6C)p.Informative).AmountWithheld.SaleOfProperty,
                                      AmountWithheldTotal = ((I480_6C)p.Informative).AmountWithheld.Total
                                  };

            // The reduce must accept both map rows and its own earlier output. Every non-key field
            // is therefore carried through with Last() or Sum(), never dropped or renamed.
            Reduce = results => from r in results
                                group r by new { r.CompanyId, r.ContractorId, r.PayDate } into g
                                select new {
                                    // PayDate is part of the key, so every row in a group has the
                                    // same value and Last() returns it. InformativeTypeId is
                                    // I480_6C for every row that passed the map filter. The two
                                    // percentages are not combined: the group keeps whichever
                                    // value sits on its last row.
                                    g.Key.CompanyId, g.Key.ContractorId, PayDate = g.Select(x => x.PayDate).Last(), InformativeTypeId = g.Select(x => x.InformativeTypeId).Last(), DividendsPercent = g.Select(x => x.DividendsPercent).Last(), RoyaltiesPercent = g.Select(x => x.RoyaltiesPercent).Last(), 
                                    AmountPaidCompensationPaidByIntlAsscFedSportTeam = g.Sum(a => a.AmountPaidCompensationPaidByIntlAsscFedSportTeam), AmountPaidDividends = g.Sum(c => c.AmountPaidDividends), AmountPaidInterest = g.Sum(t => t.AmountPaidInterest), AmountPaidOthers = g.Sum(t => t.AmountPaidOthers), AmountPaidPublicShows = g.Sum(w => w.AmountPaidPublicShows), AmountPaidRents = g.Sum(w => w.AmountPaidRents), AmountPaidRoyalties = g.Sum(w => w.AmountPaidRoyalties), AmountPaidRoyaltiesGreater10Pct = g.Sum(w => w.AmountPaidRoyaltiesGreater10Pct), AmountPaidSalariesWagesCompensations = g.Sum(w => w.AmountPaidSalariesWagesCompensations), AmountPaidServicesRenderedIndependentContractors = g.Sum(w => w.AmountPaidServicesRenderedIndependentContractors), AmountPaidSaleOfProperty = g.Sum(w => w.AmountPaidSaleOfProperty), AmountPaidTotal = g.Sum(w => w.AmountPaidTotal),
                                    AmountWithheldCompensationPaidByIntlAsscFedSportTeam = g.Sum(a => a.AmountWithheldCompensationPaidByIntlAsscFedSportTeam), AmountWithheldDividends = g.Sum(c => c.AmountWithheldDividends), AmountWithheldInterest = g.Sum(t => t.AmountWithheldInterest), AmountWithheldOthers = g.Sum(t => t.AmountWithheldOthers), AmountWithheldPublicShows = g.Sum(w => w.AmountWithheldPublicShows), AmountWithheldRents = g.Sum(w => w.AmountWithheldRents), AmountWithheldRoyalties = g.Sum(w => w.AmountWithheldRoyalties), AmountWithheldRoyaltiesGreater10Pct = g.Sum(w => w.AmountWithheldRoyaltiesGreater10Pct), AmountWithheldSalariesWagesCompensations = g.Sum(w => w.AmountWithheldSalariesWagesCompensations), AmountWithheldServicesRenderedIndependentContractors = g.Sum(w => w.AmountWithheldServicesRenderedIndependentContractors), AmountWithheldSaleOfProperty = g.Sum(w => w.AmountWithheldSaleOfProperty), AmountWithheldTotal = g.Sum(w => w.AmountWithheldTotal)
                                };
        }

        /// <summary>
        /// Typed shape of one reduced row. Property names must match the field names produced by
        /// the map and reduce so that stored results bind to them.
        /// </summary>
        public class Result
        {
            /// <summary>
            /// CompanyId and ContractorId together with PayDate identify one result row. A
            /// different pay date for the same company and contractor yields a separate row.
            /// </summary>
            public string CompanyId { set; get; }
            public string ContractorId { set; get; }
            public DateTime PayDate { set; get; }
            public InformativeType InformativeTypeId { set; get; }

            /// <summary>
            /// Percentages taken from the last row in the group, not summed or averaged.
            /// </summary>
            public decimal DividendsPercent { set; get; }
            public decimal RoyaltiesPercent { set; get; }

            /// <summary>
            /// Sums of the payments' AmountPaid categories for the row's company, contractor and
            /// pay date.
            /// </summary>
            public decimal AmountPaidCompensationPaidByIntlAsscFedSportTeam { set; get; }
            public decimal AmountPaidDividends { set; get; }
            public decimal AmountPaidInterest { set; get; }
            public decimal AmountPaidOthers { set; get; }
            public decimal AmountPaidPartnershipsDistributions { set; get; }
            public decimal AmountPaidPublicShows { set; get; }
            public decimal AmountPaidRents { set; get; }
            public decimal AmountPaidRoyalties { set; get; }
            public decimal AmountPaidRoyaltiesGreater10Pct { set; get; }
            public decimal AmountPaidSalariesWagesCompensations { set; get; }
            public decimal AmountPaidServicesRenderedIndependentContractors { set; get; }
            public decimal AmountPaidSaleOfProperty { set; get; }
            public decimal AmountPaidTotal { set; get; }

            /// <summary>
            /// Sums of the payments' AmountWithheld categories, paired by name with the paid fields
            /// above.
            /// </summary>
            public decimal AmountWithheldCompensationPaidByIntlAsscFedSportTeam { set; get; }
            public decimal AmountWithheldDividends { set; get; }
            public decimal AmountWithheldInterest { set; get; }
            public decimal AmountWithheldOthers { set; get; }
            public decimal AmountWithheldPartnershipsDistributions { set; get; }
            public decimal AmountWithheldPublicShows { set; get; }
            public decimal AmountWithheldRents { set; get; }
            public decimal AmountWithheldRoyalties { set; get; }
            public decimal AmountWithheldRoyaltiesGreater10Pct { set; get; }
            public decimal AmountWithheldSalariesWagesCompensations { set; get; }
            public decimal AmountWithheldServicesRenderedIndependentContractors { set; get; }
            public decimal AmountWithheldSaleOfProperty { set; get; }
            public decimal AmountWithheldTotal { set; get; }
        }
    }
}
