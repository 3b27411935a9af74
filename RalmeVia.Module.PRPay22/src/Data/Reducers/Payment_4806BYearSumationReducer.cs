/*
 * Builds a RavenDB map/reduce index over the Payment documents whose informative type is 480.6B,
 * with one row per company, contractor and exact pay date. The map splits each payment's I480_6B
 * informative into nine paid and nine withheld amounts, and the reduce adds each amount over all
 * payments in the group. Unlike the informative summaries, which keep only the latest return, this
 * index sums, so two payments on the same pay date both count. Result gives the row its typed
 * shape for queries.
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
    /// The 480.6B amounts paid and withheld of each company, contractor and pay date, one row per pay date; the year-to-date transformer adds the rows up.
    /// </summary>
    public class Payment_4806BYearSumationReducer : AbstractIndexCreationTask<Payment, Payment_4806BYearSumationReducer.Result>
    {
        public Payment_4806BYearSumationReducer()
        {
            // The casts below assume every payment that passes this filter holds an I480_6B in
            // Informative, so the filter on InformativeTypeId is what keeps other payment types
            // out of the casts.
            Map = payments => from p in payments
                              where p.InformativeTypeId == InformativeType.I480_6B
                              select new
                              {
                                  // The nine paid and nine withheld fields mirror the AmountPaid
                                  // and AmountWithheld categories one for one, so a category added
                                  // to I480_6B stays out of the index until it gets a field here,
                                  // in the reduce and in Result.
                                  p.CompanyId,
                                  p.ContractorId,
                                  p.PayDate,
                                  p.InformativeTypeId,
                                  PaidPaymentsJudicial = ((I480_6B)p.Informative).AmountPaid.PaymentsJudicial,
                                  PaidDividendsWithhold15 = ((I480_6B)p.Informative).AmountPaid.DividendsWithhold15,
                                  PaidDividendsSubjectPreferentialRateSpecialAct = ((I480_6B)p.Informative).AmountPaid.DividendsSubjectPreferentialRateSpecialAct,
                                  PaidCompensationPaidSport = ((I480_6B)p.Informative).AmountPaid.CompensationPaidSport,
                                  PaidInterestSection04 = ((I480_6B)p.Informative).AmountPaid.InterestSection04,
                                  PaidInterestSection05B = ((I480_6B)p.Informative).AmountPaid.InterestSection05B,
                                  PaidDividendsIndustrial = ((I480_6B)p.Informative).AmountPaid.DividendsIndustrial,
                                  PaidDividendsAct142017 = ((I480_6B)p.Informative).AmountPaid.DividendsAct142017,
                                  PaidOtherPayments = ((I480_6B)p.Informative).AmountPaid.OtherPayments,
                                  WithheldPaymentsJudicial = ((I480_6B)p.Informative).AmountWithheld.PaymentsJudicial,
                                  WithheldDividendsWithhold15 = ((I480_6B)p.Informative).AmountWithheld.DividendsWithhold15,
                                  WithheldDividendsSubjectPreferentialRateSpecialAct = ((I480_6B)p.Informative).AmountWithheld.DividendsSubjectPreferentialRateSpecialAct,
                                  WithheldCompensationPaidSport = ((I480_6B)p.Informative).AmountWithheld.CompensationPaidSport,
                                  WithheldInterestSection04 = ((I480_6B)p.Informative).AmountWithheld.InterestSection04,
                                  WithheldInterestSection05B = ((I480_6B)p.Informative).AmountWithheld.InterestSection05B,
                                  WithheldDividendsIndustrial = ((I480_6B)p.Informative).AmountWithheld.DividendsIndustrial,
                                  WithheldDividendsAct142017 = ((I480_6B)p.Informative).AmountWithheld.DividendsAct142017,
                                  WithheldOtherPayments = ((I480_6B)p.Informative).AmountWithheld.OtherPayments
                              };

            // The key uses the full PayDate value, so two payments on the same day at different
            // times form two rows. Example: two payments on one pay date with PaidOtherPayments of
            // 100 and 250 reduce to one row with 350, and reducing that row again on its own keeps
            // 350.
            Reduce = results => from r in results
                                group r by new { r.CompanyId, r.ContractorId, r.PayDate } into g
                                select new
                                {
                                    // Within a group, PayDate equals the key and the map filter
                                    // makes InformativeTypeId I480_6B, so Last() only copies the
                                    // value the rows share.
                                    CompanyId = g.Key.CompanyId,
                                    ContractorId = g.Key.ContractorId,
                                    PayDate = g.Select(x => x.PayDate).Last(),
                                    InformativeTypeId = g.Select(x => x.InformativeTypeId).Last(),
                                    PaidPaymentsJudicial = g.Sum(a => a.PaidPaymentsJudicial),
                                    PaidDividendsWithhold15 = g.Sum(a => a.PaidDividendsWithhold15),
                                    PaidDividendsSubjectPreferentialRateSpecialAct = g.Sum(a => a.PaidDividendsSubjectPreferentialRateSpecialAct),
                                    PaidCompensationPaidSport = g.Sum(a => a.PaidCompensationPaidSport),
                                    PaidInterestSection04 = g.Sum(a => a.PaidInterestSection04),
                                    PaidInterestSection05B = g.Sum(a => a.PaidInterestSection05B),
                                    PaidDividendsIndustrial = g.Sum(a => a.PaidDividendsIndustrial),
                                    PaidDividendsAct142017 = g.Sum(a => a.PaidDividendsAct142017),
                                    PaidOtherPayments = g.Sum(a => a.PaidOtherPayments),
                                    WithheldPaymentsJudicial = g.Sum(a => a.WithheldPaymentsJudicial),
                                    WithheldDividendsWithhold15 = g.Sum(a => a.WithheldDividendsWithhold15),
                                    WithheldDividendsSubjectPreferentialRateSpecialAct = g.Sum(a => a.WithheldDividendsSubjectPreferentialRateSpecialAct),
                                    WithheldCompensationPaidSport = g.Sum(a => a.WithheldCompensationPaidSport),
                                    WithheldInterestSection04 = g.Sum(a => a.WithheldInterestSection04),
                                    WithheldInterestSection05B = g.Sum(a => a.WithheldInterestSection05B),
                                    WithheldDividendsIndustrial = g.Sum(a => a.WithheldDividendsIndustrial),
                                    WithheldDividendsAct142017 = g.Sum(a => a.WithheldDividendsAct142017),
                                    WithheldOtherPayments = g.Sum(a => a.WithheldOtherPayments)
                                };
        }

        /// <summary>
        /// Result is the typed shape of both the map and reduce rows, and its property names must
        /// match the anonymous fields exactly for queries to bind them.
        /// </summary>
        public class Result
        {
            public string CompanyId { get; set; }
            public string ContractorId { get; set; }
            public DateTime PayDate { get; set; }
            public InformativeType InformativeTypeId { get; set; }
            /// <summary>
            /// Each Paid field holds the summed AmountPaid category for the row's single pay date,
            /// not a year-to-date figure.
            /// </summary>
            public decimal PaidPaymentsJudicial { get; set; }
            public decimal PaidDividendsWithhold15 { get; set; }
            public decimal PaidDividendsSubjectPreferentialRateSpecialAct { get; set; }
            public decimal PaidCompensationPaidSport { get; set; }
            public decimal PaidInterestSection04 { get; set; }
            public decimal PaidInterestSection05B { get; set; }
            public decimal PaidDividendsIndustrial { get; set; }
            public decimal PaidDividendsAct142017 { get; set; }
            public decimal PaidOtherPayments { get; set; }
            /// <summary>
            /// Each Withheld field holds the summed AmountWithheld category, in the same order as
            /// the paid fields.
            /// </summary>
            public decimal WithheldPaymentsJudicial { get; set; }
            public decimal WithheldDividendsWithhold15 { get; set; }
            public decimal WithheldDividendsSubjectPreferentialRateSpecialAct { get; set; }
            public decimal WithheldCompensationPaidSport { get; set; }
            public decimal WithheldInterestSection04 { get; set; }
            public decimal WithheldInterestSection05B { get; set; }
            public decimal WithheldDividendsIndustrial { get; set; }
            public decimal WithheldDividendsAct142017 { get; set; }
            public decimal WithheldOtherPayments { get; set; }
        }
    }
}
