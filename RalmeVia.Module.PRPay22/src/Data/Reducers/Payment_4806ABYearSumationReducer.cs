/*
 * Defines a RavenDB map-reduce index that totals the 480.6AB informative amounts recorded on
 * payments. The map step keeps only payments whose InformativeTypeId is I480_6AB and flattens
 * their nested AmountPaid, AmountWithheld and expense values into one flat row per payment. The
 * reduce step merges rows that share a company, contractor and pay date, summing every amount
 * column. Queries against the index get back Result objects, whose property names must match the
 * anonymous fields emitted by both steps.
 */
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    using System;
    using System.Linq;

    using Raven.Client.Indexes;

    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Module.PRPay22.Data.Enums;

    /// <summary>
    /// Indexes Payment documents and exposes the nested Result type as the shape that queries read
    /// from the index.
    /// </summary>
    public class Payment_4806ABYearSumationReducer : AbstractIndexCreationTask<Payment, Payment_4806ABYearSumationReducer.Result>
    {
        /// <summary>
        /// The constructor only assigns the Map and Reduce expressions. RavenDB uses them to build
        /// the index definition, so they are not run as ordinary C# over in-memory objects here.
        /// </summary>
        public Payment_4806ABYearSumationReducer()
        {
            // The where filter runs before any cast to I480_6AB, so only documents marked with
            // that informative type are projected. Payments of any other type never produce a row
            // and never appear in the results.
            Map = payments => from p in payments
                              where p.InformativeTypeId == InformativeType.I480_6AB
                              select new
                              {
                                  // Every field name here must also appear, with the same name and
                                  // type, in the Reduce output and in Result. RavenDB can feed
                                  // reduce output back into reduce again, so all three shapes have
                                  // to stay aligned. The Withheld side carries fewer categories
                                  // than the Paid side, and each category that is present is
                                  // copied straight from the informative without changes.
                                  p.CompanyId, 
                                  p.ContractorId,
                                  p.PayDate,
                                  p.InformativeTypeId,
                                  PaidPaymentsIndividual = ((I480_6AB)p.Informative).AmountPaid.PaymentsIndividual,
                                  PaidPaymentsCorporation = ((I480_6AB)p.Informative).AmountPaid.PaymentsCorporation,
                                  PaidPaymentsJudicial = ((I480_6AB)p.Informative).AmountPaid.PaymentsJudicial,
                                  PaidCommissions = ((I480_6AB)p.Informative).AmountPaid.Commissions,
                                  PaidRents = ((I480_6AB)p.Informative).AmountPaid.Rents,
                                  PaidDividendsNoWithholding = ((I480_6AB)p.Informative).AmountPaid.DividendsNoWithholding,
                                  PaidDividendsWithhold10 = ((I480_6AB)p.Informative).AmountPaid.DividendsWithhold10,
                                  PaidDividendsWithhold15 = ((I480_6AB)p.Informative).AmountPaid.DividendsWithhold15,
                                  PaidDividendsIndustrial = ((I480_6AB)p.Informative).AmountPaid.DividendsIndustrial,
                                  PaidInterestSection04 = ((I480_6AB)p.Informative).AmountPaid.InterestSection04,
                                  PaidInterestSection05B = ((I480_6AB)p.Informative).AmountPaid.InterestSection05B,
                                  PaidCompensationPaidSport = ((I480_6AB)p.Informative).AmountPaid.CompensationPaidSport,
                                  PaidDebtDischarge = ((I480_6AB)p.Informative).AmountPaid.DebtDischarge,
                                  PaidDividendsAct142017 = ((I480_6AB)p.Informative).AmountPaid.DividendsAct142017,
                                  PaidOtherPayments = ((I480_6AB)p.Informative).AmountPaid.OtherPayments,
                                  PaidGrossProceeds = ((I480_6AB)p.Informative).AmountPaid.GrossProceeds,
                                  PaidTotal = ((I480_6AB)p.Informative).AmountPaid.Total,

                                  WithheldPaymentsIndividual = ((I480_6AB)p.Informative).AmountWithheld.PaymentsIndividual,
                                  WithheldPaymentsCorporation = ((I480_6AB)p.Informative).AmountWithheld.PaymentsCorporation,
                                  WithheldPaymentsJudicial = ((I480_6AB)p.Informative).AmountWithheld.PaymentsJudicial,
                                  WithheldDividendsWithhold10 = ((I480_6AB)p.Informative).AmountWithheld.DividendsWithhold10,
                                  WithheldDividendsWithhold15 = ((I480_6AB)p.Informative).AmountWithheld.DividendsWithhold15,
                                  WithheldDividendsIndustrial = ((I480_6AB)p.Informative).AmountWithheld.DividendsIndustrial,
                                  WithheldInterestSection04 = ((I480_6AB)p.Informative).AmountWithheld.InterestSection04,
                                  WithheldInterestSection05B = ((I480_6AB)p.Informative).AmountWithheld.InterestSection05B,
                                  WithheldCompensationPaidSport = ((I480_6AB)p.Informative).AmountWithheld.CompensationPaidSport,
                                  WithheldDividendsAct142017 = ((I480_6AB)p.Informative).AmountWithheld.DividendsAct142017,
                                  WithheldOtherPayments = ((I480_6AB)p.Informative).AmountWithheld.OtherPayments,
                                  WithheldTotal = ((I480_6AB)p.Informative).AmountWithheld.Total,

                                  TotalIndividualExpenses = ((I480_6AB)p.Informative).IndividualExpenses,
                                  TotalCorporationExpenses = ((I480_6AB)p.Informative).CorporationExpenses
                              };

            // Rows are grouped by the exact triple of CompanyId, ContractorId and PayDate. For
            // example, two payments for the same company and contractor on the same PayDate, with
            // PaidRents of 100 and 250, collapse into one result with PaidRents 350. The same pair
            // paid on two different dates yields two separate results.
            Reduce = results => from r in results
                                group r by new { r.CompanyId, r.ContractorId, r.PayDate } into g
                                select new
                                {
                                    // PayDate is part of the group key, so every row in a group
                                    // has the same date and Last() returns that key value.
                                    // InformativeTypeId is the same in every row because the map
                                    // filter admits only I480_6AB, so Last() gives that value too.
                                    // The remaining columns are decimal sums, and a group holding
                                    // a single row passes its values through unchanged.
                                    CompanyId = g.Key.CompanyId,
                                    ContractorId = g.Key.ContractorId,
                                    PayDate = g.Select(x => x.PayDate).Last(),
                                    InformativeTypeId = g.Select(x => x.InformativeTypeId).Last(),
                                    PaidPaymentsIndividual = g.Sum(a => a.PaidPaymentsIndividual),
                                    PaidPaymentsCorporation = g.Sum(a => a.PaidPaymentsCorporation),
                                    PaidPaymentsJudicial = g.Sum(a => a.PaidPaymentsJudicial),
                                    PaidCommissions = g.Sum(a => a.PaidCommissions),
                                    PaidRents = g.Sum(a => a.PaidRents),
                                    PaidDividendsNoWithholding = g.Sum(a => a.PaidDividendsNoWithholding),
                                    PaidDividendsWithhold10 = g.Sum(a => a.PaidDividendsWithhold10),
                                    PaidDividendsWithhold15 = g.Sum(a => a.PaidDividendsWithhold15),
                                    PaidDividendsIndustrial = g.Sum(a => a.PaidDividendsIndustrial),
                                    PaidInterestSection04 = g.Sum(a => a.PaidInterestSection04),
                                    PaidInterestSection05B = g.Sum(a => a.PaidInterestSection05B),
                                    PaidCompensationPaidSport = g.Sum(a => a.PaidCompensationPaidSport),
                                    PaidDebtDischarge = g.Sum(a => a.PaidDebtDischarge),
                                    PaidDividendsAct142017 = g.Sum(a => a.PaidDividendsAct142017),
                                    PaidOtherPayments = g.Sum(a => a.PaidOtherPayments),
                                    PaidGrossProceeds = g.Sum(a => a.PaidGrossProceeds),
                                    PaidTotal = g.Sum(a => a.PaidTotal),

                                    WithheldPaymentsIndividual = g.Sum(a => a.WithheldPaymentsIndividual),
                                    WithheldPaymentsCorporation = g.Sum(a => a.WithheldPaymentsCorporation),
                                    WithheldPaymentsJudicial = g.Sum(a => a.WithheldPaymentsJudicial),
                                    WithheldDividendsWithhold10 = g.Sum(a => a.WithheldDividendsWithhold10),
                                    WithheldDividendsWithhold15 = g.Sum(a => a.WithheldDividendsWithhold15),
                                    WithheldDividendsIndustrial = g.Sum(a => a.WithheldDividendsIndustrial),
                                    WithheldInterestSection04 = g.Sum(a => a.WithheldInterestSection04),
                                    WithheldInterestSection05B = g.Sum(a => a.WithheldInterestSection05B),
                                    WithheldCompensationPaidSport = g.Sum(a => a.WithheldCompensationPaidSport),
                                    WithheldDividendsAct142017 = g.Sum(a => a.WithheldDividendsAct142017),
                                    WithheldOtherPayments = g.Sum(a => a.WithheldOtherPayments),
                                    WithheldTotal = g.Sum(a => a.WithheldTotal),

                                    TotalIndividualExpenses = g.Sum(a => a.TotalIndividualExpenses),
                                    TotalCorporationExpenses = g.Sum(a => a.TotalCorporationExpenses)
                                };
        }

        /// <summary>
        /// Datos del Resultado
        /// </summary>
        public class Result
        {
            /// <summary>
            /// Holds the grouped company identifier taken from the reduce key.
            /// </summary>
            public string CompanyId { get; set; }
            /// <summary>
            /// Holds the grouped contractor identifier taken from the reduce key. Together with
            /// CompanyId and PayDate it identifies a result row.
            /// </summary>
            public string ContractorId { get; set; }
            /// <summary>
            /// Holds the exact pay date shared by all payments merged into this row. It is not
            /// truncated to a year anywhere in this index.
            /// </summary>
            public DateTime PayDate { get; set; }
            /// <summary>
            /// Always I480_6AB for rows this index produces, because of the map filter.
            /// </summary>
            public InformativeType InformativeTypeId { get; set; }
            /// <summary>
            /// The Paid columns hold the summed AmountPaid figures for the group, one column per
            /// payment category.
            /// </summary>
            public decimal PaidPaymentsIndividual { get; set; }
            public decimal PaidPaymentsCorporation { get; set; }
            public decimal PaidPaymentsJudicial { get; set; }
            public decimal PaidCommissions { get; set; }
            public decimal PaidRents { get; set; }
            public decimal PaidDividendsNoWithholding { get; set; }
            public decimal PaidDividendsWithhold10 { get; set; }
            public decimal PaidDividendsWithhold15 { get; set; }
            public decimal PaidDividendsIndustrial { get; set; }
            /// <summary>
            /// Neither the map nor the reduce emits this property, so results read from this index
            /// leave it at its default value.
            /// </summary>
            [Obsolete("This property is obsolete for this version.")]
            public decimal PaidInterestNoWithholding { get; set; }
            public decimal PaidInterestSection04 { get; set; }
            public decimal PaidInterestSection05B { get; set; }
            public decimal PaidCompensationPaidSport { get; set; }
            public decimal PaidDebtDischarge { get; set; }
            public decimal PaidDividendsAct142017 { get; set; }
            public decimal PaidOtherPayments { get; set; }
            public decimal PaidGrossProceeds { get; set; }
            public decimal PaidTotal { get; set; }
            /// <summary>
            /// The Withheld columns hold the summed AmountWithheld figures for the group. They
            /// cover only the categories the map projects from AmountWithheld.
            /// </summary>
            public decimal WithheldPaymentsIndividual { get; set; }
            public decimal WithheldPaymentsCorporation { get; set; }
            public decimal WithheldPaymentsJudicial { get; set; }
            public decimal WithheldDividendsWithhold10 { get; set; }
            public decimal WithheldDividendsWithhold15 { get; set; }
            public decimal WithheldDividendsIndustrial { get; set; }
            public decimal WithheldInterestSection04 { get; set; }
            public decimal WithheldInterestSection05B { get; set; }
            public decimal WithheldCompensationPaidSport { get; set; }
            public decimal WithheldDividendsAct142017 { get; set; }
            public decimal WithheldOtherPayments { get; set; }
            /// <summary>
            /// Holds the sum of each payment's own AmountWithheld.Total. It is not recomputed here
            /// from the separate Withheld columns.
            /// </summary>
            public decimal WithheldTotal { get; set; }
            /// <summary>
            /// Holds the sum of the IndividualExpenses value read directly from each informative,
            /// outside the AmountPaid and AmountWithheld groups.
            /// </summary>
            public decimal TotalIndividualExpenses { get; set; }
            /// <summary>
            /// Holds the sum of the CorporationExpenses value read directly from each informative,
            /// outside the AmountPaid and AmountWithheld groups.
            /// </summary>
            public decimal TotalCorporationExpenses { get; set; }
        }
    }
}
