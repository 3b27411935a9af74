/*
 * Defines a RavenDB map-reduce index that totals the amounts on 480.6A informative payments. The
 * Map step keeps only payments whose InformativeTypeId is I480_6A. For each one it copies the
 * company, contractor, pay date and every AmountPaid field into a flat entry. The Reduce step
 * groups those entries and sums each amount. Result is the typed shape of both map and reduce
 * output, so its property names must match the anonymous objects in both steps, because RavenDB
 * may feed reduce output back into Reduce.
 */
using System;
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    public class Payment_4806AYearSumationReducer : AbstractIndexCreationTask<Payment, Payment_4806AYearSumationReducer.Result>
    {
        public Payment_4806AYearSumationReducer() {
            // The where clause filters before the projection runs, so each cast of Informative to
            // I480_6A is applied only to payments tagged with that informative type.
            this.Map = payments => from p in payments
                                   where p.InformativeTypeId == InformativeType.I480_6A
                                   select new
                                   {
                                       // CompanyId, ContractorId and PayDate are carried through
                                       // because Reduce groups on them; the remaining fields are
                                       // the values it sums.
                                       CompanyId = p.CompanyId,
                                       ContractorId = p.ContractorId,
                                       PayDate = p.PayDate,
                                       InformativeTypeId = p.InformativeTypeId,
                                       Rents = ((I480_6A)p.Informative).AmountPaid.Rents,
                                       InterestSection04 = ((I480_6A)p.Informative).AmountPaid.InterestSection04,
                                       InterestSection05B = ((I480_6A)p.Informative).AmountPaid.InterestSection05B,
                                       OtherInterests = ((I480_6A)p.Informative).AmountPaid.OtherInterests,
                                       DividendsNoWithholding = ((I480_6A)p.Informative).AmountPaid.DividendsNoWithholding,
                                       CapitalGainDistributions = ((I480_6A)p.Informative).AmountPaid.CapitalGainDistributions,
                                       DebtDischarge = ((I480_6A)p.Informative).AmountPaid.DebtDischarge,
                                       Royalties = ((I480_6A)p.Informative).AmountPaid.Royalties,
                                       PaymentsVirtualTechnologyToolsOtherSubscriptions = ((I480_6A)p.Informative).AmountPaid.PaymentsVirtualTechnologyToolsOtherSubscriptions,
                                       ProfessionalAssociationsFees = ((I480_6A)p.Informative).AmountPaid.ProfessionalAssociationsFees,
                                       HomeownersAssociationsFeesPaid = ((I480_6A)p.Informative).AmountPaid.HomeownersAssociationsFeesPaid,
                                       OtherPayments = ((I480_6A)p.Informative).AmountPaid.OtherPayments,
                                       GrossProceeds = ((I480_6A)p.Informative).AmountPaid.GrossProceeds,
                                       Total = ((I480_6A)p.Informative).AmountPaid.Total
                                   };
            // The key uses the full PayDate value, not just its year. Two payments to the same
            // contractor on different dates therefore produce separate results, and only payments
            // with an identical PayDate are combined.
            this.Reduce = results => from r in results
                                     group r by new { CompanyId = r.CompanyId, ContractorId = r.ContractorId, PayDate = r.PayDate} into g
                select new
                {
                    // PayDate is part of the key, and Map emits only I480_6A entries, so every
                    // item in a group shares both values. Last() just picks up that shared value,
                    // which keeps Reduce valid when it re-reduces its own output.
                    CompanyId = g.Key.CompanyId,
                    ContractorId = g.Key.ContractorId,
                    PayDate = g.Select(x => x.PayDate).Last(),
                    InformativeTypeId = g.Select(x => x.InformativeTypeId).Last(),
                    Rents = g.Sum(a => a.Rents),
                    InterestSection04 = g.Sum(a => a.InterestSection04),
                    InterestSection05B = g.Sum(a => a.InterestSection05B),
                    OtherInterests = g.Sum(a => a.OtherInterests),
                    DividendsNoWithholding = g.Sum(a => a.DividendsNoWithholding),
                    CapitalGainDistributions = g.Sum(a => a.CapitalGainDistributions),
                    DebtDischarge = g.Sum(a => a.DebtDischarge),
                    Royalties = g.Sum(a => a.Royalties),
                    PaymentsVirtualTechnologyToolsOtherSubscriptions = g.Sum(a => a.PaymentsVirtualTechnologyToolsOtherSubscriptions),
                    ProfessionalAssociationsFees = g.Sum(a => a.ProfessionalAssociationsFees),
                    HomeownersAssociationsFeesPaid = g.Sum(a => a.HomeownersAssociationsFeesPaid),
                    OtherPayments = g.Sum(a => a.OtherPayments),
                    GrossProceeds = g.Sum(a => a.GrossProceeds),
                    Total = g.Sum(a => a.Total)
                };

        }
        /// <summary>
        /// Query results from this index deserialize into Result, so adding a summed field means
        /// adding it in Map, Reduce and here with the same name.
        /// </summary>
        public class Result
        {
            public string CompanyId { get; set; }
            public string ContractorId { get; set; }
            /// <summary>
            /// Holds the shared pay date of the grouped payments rather than a year.
            /// </summary>
            public DateTime PayDate { get; set; }
            public InformativeType InformativeTypeId { get; set; }
            /// <summary>
            /// Amounts are decimal, so the sums avoid binary floating-point rounding.
            /// </summary>
            public decimal Rents { get; set; }
            public decimal InterestSection04 { get; set; }
            public decimal InterestSection05B { get; set; }
            public decimal OtherInterests { get; set; }
            public decimal DividendsNoWithholding { get; set; }
            public decimal CapitalGainDistributions { get; set; }
            public decimal DebtDischarge { get; set; }
            public decimal Royalties { get; set; }
            public decimal PaymentsVirtualTechnologyToolsOtherSubscriptions { get; set; }
            public decimal ProfessionalAssociationsFees { get; set; }
            public decimal HomeownersAssociationsFeesPaid { get; set; }
            public decimal OtherPayments { get; set; }
            public decimal GrossProceeds { get; set; }
            public decimal Total { get; set; }
        }
    }
}
