/*
 * Sums the 480.6SP amounts of payments per company, contractor and pay date as a RavenDB
 * map-reduce index. The map keeps only payments of that informative type and flattens each one's
 * paid and withheld amounts into one row. The reduce groups those rows by company, contractor and
 * pay date and adds up each amount. The map rows, the reduce rows and Result must keep the same
 * field names, because the reduce reads rows of either kind and the query reads them as Result.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using Raven.Client.Indexes;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    /// <summary>
    /// The 480.6SP amounts paid and withheld of each company, contractor and pay date, one row per pay date; the year-to-date transformer adds the rows up.
    /// </summary>
    public class Payment_4806SPYearSumationReducer : AbstractIndexCreationTask<Payment, Payment_4806SPYearSumationReducer.Result>
    {
        public Payment_4806SPYearSumationReducer()
        {
            // The cast of Informative to I480_6SP is valid only because the where clause keeps
            // I480_6SP payments alone; moving the cast ahead of the filter would throw on the
            // other form types.
            Map = payments => from p in payments
                              where p.InformativeTypeId == InformativeType.I480_6SP
                              select new
                              {
                                  // The Withheld prefix keeps the AmountWithheld fields apart from
                                  // AmountPaid fields of the same name, such as
                                  // PaymentsServicesIndividualsWithholding, which would otherwise
                                  // clash in the anonymous type.
                                  p.CompanyId,
                                  p.ContractorId,
                                  p.PayDate,
                                  p.InformativeTypeId,
                                  PaymentsServicesIndividualsNotWithholding = ((I480_6SP)p.Informative).AmountPaid.PaymentsServicesIndividualsNotWithholding,
                                  PaymentsServicesCorporationsPartnerships = ((I480_6SP)p.Informative).AmountPaid.PaymentsServicesCorporationsPartnerships,
                                  PaymentsServicesIndividualsWithholding = ((I480_6SP)p.Informative).AmountPaid.PaymentsServicesIndividualsWithholding,
                                  PaymentsServicesCorporationsPartnershipsWithholding = ((I480_6SP)p.Informative).AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding,
                                  ReimbursedExpenses = ((I480_6SP)p.Informative).AmountPaid.ReimbursedExpenses,
                                  ResponsibilityPaymentHealthProviders = ((I480_6SP)p.Informative).AmountPaid.ResponsibilityPaymentHealthProviders,
                                  WithheldPaymentsServicesIndividualsWithholding = ((I480_6SP)p.Informative).AmountWithheld.PaymentsServicesIndividualsWithholding,
                                  WithheldPaymentsServicesCorporationsPartnershipsWithholding = ((I480_6SP)p.Informative).AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding,
                                  WithheldSpecialContributionProfessionalAdvisoryAct482013 = ((I480_6SP)p.Informative).AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013
                              };

            // RavenDB may feed reduce output back into this reduce, so every field is either part
            // of the key or a sum that can be summed again. For example, two payments of 100 and
            // 250 to one contractor on one pay date give a single row of 350.
            Reduce = results => from r in results
                                group r by new { r.CompanyId, r.ContractorId, r.PayDate } into g
                                select new
                                {
                                    // PayDate is in the group key, and the map admits only one
                                    // informative type, so every row in a group shares both values
                                    // and Last() picks that shared value.
                                    CompanyId = g.Key.CompanyId,
                                    ContractorId = g.Key.ContractorId,
                                    PayDate = g.Select(x => x.PayDate).Last(),
                                    InformativeTypeId = g.Select(x => x.InformativeTypeId).Last(),
                                    PaymentsServicesIndividualsNotWithholding = g.Sum(a => a.PaymentsServicesIndividualsNotWithholding),
                                    PaymentsServicesCorporationsPartnerships = g.Sum(a => a.PaymentsServicesCorporationsPartnerships),
                                    PaymentsServicesIndividualsWithholding = g.Sum(a => a.PaymentsServicesIndividualsWithholding),
                                    PaymentsServicesCorporationsPartnershipsWithholding = g.Sum(a => a.PaymentsServicesCorporationsPartnershipsWithholding),
                                    ReimbursedExpenses = g.Sum(a => a.ReimbursedExpenses),
                                    ResponsibilityPaymentHealthProviders = g.Sum(a => a.ResponsibilityPaymentHealthProviders),
                                    WithheldPaymentsServicesIndividualsWithholding = g.Sum(a => a.WithheldPaymentsServicesIndividualsWithholding),
                                    WithheldPaymentsServicesCorporationsPartnershipsWithholding = g.Sum(a => a.WithheldPaymentsServicesCorporationsPartnershipsWithholding),
                                    WithheldSpecialContributionProfessionalAdvisoryAct482013 = g.Sum(a => a.WithheldSpecialContributionProfessionalAdvisoryAct482013)
                                };
        }

        /// <summary>
        /// The row shape shared by the map, the reduce and the readers of this index; a property
        /// renamed here must be renamed in both projections.
        /// </summary>
        public class Result
        {
            public string CompanyId { get; set; }
            public string ContractorId { get; set; }
            public DateTime PayDate { get; set; }
            public InformativeType InformativeTypeId { get; set; }
            /// <summary>
            /// All amounts are decimal, so the sums in the reduce add without floating-point
            /// rounding.
            /// </summary>
            public decimal PaymentsServicesIndividualsNotWithholding { get; set; }
            public decimal PaymentsServicesCorporationsPartnerships { get; set; }
            public decimal PaymentsServicesIndividualsWithholding { get; set; }
            public decimal PaymentsServicesCorporationsPartnershipsWithholding { get; set; }
            public decimal ReimbursedExpenses { get; set; }
            public decimal ResponsibilityPaymentHealthProviders { get; set; }
            public decimal WithheldPaymentsServicesIndividualsWithholding { get; set; }
            public decimal WithheldPaymentsServicesCorporationsPartnershipsWithholding { get; set; }
            public decimal WithheldSpecialContributionProfessionalAdvisoryAct482013 { get; set; }
        }
    }
}
