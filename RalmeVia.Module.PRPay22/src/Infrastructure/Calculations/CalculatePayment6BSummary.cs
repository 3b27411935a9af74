/*
 * Aggregates the 6B informative data held in a contractor's payments. Sum folds a list of payments
 * into one Payment whose I480_6B informative carries per-category paid and withheld sums, the
 * latest dividends percent and a capital-asset flag. InformativeLinesTotalByMonth runs Sum once
 * per calendar month and maps each result to an Informative4806B line. GetMonthlySummary reads
 * each payment once and adds its totals into the month columns. All three read informatives
 * through InformativeJsonDocumentConverter, and every total is rebuilt from the individual
 * category fields by the two private helpers rather than taken from a Total already stored on an
 * input.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    /// <summary>
    /// Stateless: every method works only on its arguments, so calls can be made in any order.
    /// </summary>
    public static class CalculatePayment6BSummary
    {
        /// <summary>
        /// The Payment returned is the seed object built below, because Aggregate passes that same
        /// accumulator through every step. The sums reach it only through the informative object
        /// that Convert returns for the accumulator, which each step modifies.
        /// </summary>
        public static Payment Sum(List<Payment> payments, string companyId, string contractorId)
        {
            // The seed is built before the input check so that null or empty input still yields a
            // usable Payment: a zeroed I480_6B carrying the given ids.
            var emptyPayment = new Payment
                              {
                                  Informative = new I480_6B(),
                                  InformativeTypeId = InformativeType.I480_6B,
                                  ContractorId = contractorId,
                                  CompanyId = companyId
                              };

            // Null and empty lists stop here with zero amounts. InformativeLinesTotalByMonth
            // depends on this, because it passes an empty list for any month without payments.
            if (payments == null || payments.Count == 0) return emptyPayment;

            // Ordering by PayDate matters only for DividendsPercent, where the last positive value
            // wins; the sums and the CapitalAsset OR give the same result in any order.
            var result = payments.OrderBy(x => x.PayDate).Aggregate(emptyPayment, (accumulator, payment) =>
                {
                    // Direct casts throw InvalidCastException if Convert returns something other
                    // than an I480_6B; GetMonthlySummary uses as and skips such payments instead.
                    var accumulatorPayment = (I480_6B) InformativeJsonDocumentConverter<I480_6B>.Convert(accumulator);
                    var item = (I480_6B) InformativeJsonDocumentConverter<I480_6B>.Convert(payment);

                    // Keeps the latest positive percent in date order. For example, January 10,
                    // February 0 and March 15 give 15, while 10, 0, 0 give 10. If every input is
                    // zero or negative, the seed's value stays.
                    accumulatorPayment.DividendsPercent = item.DividendsPercent > 0
                                                              ? item.DividendsPercent
                                                              : accumulatorPayment.DividendsPercent;
                    // Sticky OR: once any payment has CapitalAsset set, the combined flag stays
                    // true for the rest of the fold.
                    accumulatorPayment.CapitalAsset = accumulatorPayment.CapitalAsset
                                                          ? true
                                                          : item.CapitalAsset;
                    // Each category is summed on the paid and withheld sides together. A new
                    // category has to be added here and in both helpers at the bottom, or the
                    // category sums will no longer add up to Total.
                    accumulatorPayment.AmountPaid.PaymentsJudicial += item.AmountPaid.PaymentsJudicial;
                    accumulatorPayment.AmountWithheld.PaymentsJudicial += item.AmountWithheld.PaymentsJudicial;
                    accumulatorPayment.AmountPaid.DividendsWithhold15 += item.AmountPaid.DividendsWithhold15;
                    accumulatorPayment.AmountWithheld.DividendsWithhold15 += item.AmountWithheld.DividendsWithhold15;
                    accumulatorPayment.AmountPaid.DividendsSubjectPreferentialRateSpecialAct +=
                        item.AmountPaid.DividendsSubjectPreferentialRateSpecialAct;
                    accumulatorPayment.AmountWithheld.DividendsSubjectPreferentialRateSpecialAct +=
                        item.AmountWithheld.DividendsSubjectPreferentialRateSpecialAct;
                    accumulatorPayment.AmountPaid.CompensationPaidSport += item.AmountPaid.CompensationPaidSport;
                    accumulatorPayment.AmountWithheld.CompensationPaidSport += item.AmountWithheld.CompensationPaidSport;
                    accumulatorPayment.AmountPaid.InterestSection04 += item.AmountPaid.InterestSection04;
                    accumulatorPayment.AmountWithheld.InterestSection04 += item.AmountWithheld.InterestSection04;
                    accumulatorPayment.AmountPaid.InterestSection05B += item.AmountPaid.InterestSection05B;
                    accumulatorPayment.AmountWithheld.InterestSection05B += item.AmountWithheld.InterestSection05B;
                    accumulatorPayment.AmountPaid.DividendsIndustrial += item.AmountPaid.DividendsIndustrial;
                    accumulatorPayment.AmountWithheld.DividendsIndustrial += item.AmountWithheld.DividendsIndustrial;
                    accumulatorPayment.AmountPaid.DividendsAct142017 += item.AmountPaid.DividendsAct142017;
                    accumulatorPayment.AmountWithheld.DividendsAct142017 += item.AmountWithheld.DividendsAct142017;
                    accumulatorPayment.AmountPaid.OtherPayments += item.AmountPaid.OtherPayments;
                    accumulatorPayment.AmountWithheld.OtherPayments += item.AmountWithheld.OtherPayments;
                    // Totals grow by the item's recomputed category sum, so the input's own Total
                    // is never read. For example, a payment with PaymentsJudicial 100 and
                    // OtherPayments 50 adds 150, whatever its stored Total says.
                    accumulatorPayment.AmountPaid.Total += GetTotalForAmountPaid(item.AmountPaid);
                    accumulatorPayment.AmountWithheld.Total += GetTotalForTaxWithheld(item.AmountWithheld);

                    // The step hands back the Payment rather than the informative, so the next
                    // step converts the accumulator again before adding to it.
                    return accumulator;
                });
            result.ContractorId = contractorId;
            result.CompanyId = companyId;
            return result;
        }

        /// <summary>
        /// Builds one Informative4806B per calendar month. payments must not be null here, because
        /// FindAll is called on it directly, unlike Sum, which tolerates null.
        /// </summary>
        public static InformativeLinesTotalByMonth<Informative4806B> InformativeLinesTotalByMonth(
            List<Payment> payments, string companyId, Contractor contractor)
        {
            var result = new InformativeLinesTotalByMonth<Informative4806B>();

            // Runs for months 1 through 12 inclusive, matching the twelve cases in the switch
            // below.
            for (var month = 1; month < 13; month++)
            {
                // Groups by month number only, so payments from different years with the same
                // month fall into the same line. A month with no payments still gets Sum's zeroed
                // seed and is mapped like any other.
                var payment = Sum(payments.FindAll(x => x.PayDate.Month == month), companyId, contractor.Id);
                // The direct cast throws if the mapper returns a non-null object of another type;
                // a null result passes through to the check below.
                var informative = ((Informative4806B) PaymentToInformativeMapper.Map(InformativeType.I480_6B, payment,
                    contractor));

                // A null mapping ends the loop, so this month and every later month stay unset on
                // the result; it does not skip just the one month.
                if (informative == null) break;
                switch (month)
                {
                    case 1:
                        result.January = informative;
                        break;
                    case 2:
                        result.February = informative;
                        break;
                    case 3:
                        result.March = informative;
                        break;
                    case 4:
                        result.April = informative;
                        break;
                    case 5:
                        result.May = informative;
                        break;
                    case 6:
                        result.June = informative;
                        break;
                    case 7:
                        result.July = informative;
                        break;
                    case 8:
                        result.August = informative;
                        break;
                    case 9:
                        result.September = informative;
                        break;
                    case 10:
                        result.October = informative;
                        break;
                    case 11:
                        result.November = informative;
                        break;
                    case 12:
                        result.December = informative;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Single-pass alternative to Sum for month totals. Each payment adds to exactly one month
        /// pair, because PayDate.Month is always between 1 and 12. payments must not be null, since
        /// the foreach reads it directly.
        /// </summary>
        public static I4806B1MonthlySummary GetMonthlySummary(List<Payment> payments)
        {
            var result = new I4806B1MonthlySummary();

            foreach (var payment in payments)
            {
                // as yields null rather than throwing when the converted informative is not an
                // I480_6B, so such payments are skipped and do not stop the whole summary.
                var informative = InformativeJsonDocumentConverter<I480_6B>.Convert(payment) as I480_6B;

                if (informative == null) continue;

                // Every payment runs through all twelve pairs, but only its own month receives a
                // nonzero amount. For example, a March payment whose paid categories sum to 200
                // and withheld to 20 adds 200 to AmountPaidMarch, 20 to TaxWithheldMarch and 0
                // everywhere else.
                result.AmountPaidJanuary += payment.PayDate.Month == 1
                                                ? GetTotalForAmountPaid(informative.AmountPaid)
                                                : 0;
                result.TaxWithheldJanuary += payment.PayDate.Month == 1
                                                 ? GetTotalForTaxWithheld(informative.AmountWithheld)
                                                 : 0;
                result.AmountPaidFebruary += payment.PayDate.Month == 2
                                                 ? GetTotalForAmountPaid(informative.AmountPaid)
                                                 : 0;
                result.TaxWithheldFebruary += payment.PayDate.Month == 2
                                                  ? GetTotalForTaxWithheld(informative.AmountWithheld)
                                                  : 0;
                result.AmountPaidMarch += payment.PayDate.Month == 3
                                              ? GetTotalForAmountPaid(informative.AmountPaid)
                                              : 0;
                result.TaxWithheldMarch += payment.PayDate.Month == 3
                                               ? GetTotalForTaxWithheld(informative.AmountWithheld)
                                               : 0;
                result.AmountPaidApril += payment.PayDate.Month == 4
                                              ? GetTotalForAmountPaid(informative.AmountPaid)
                                              : 0;
                result.TaxWithheldApril += payment.PayDate.Month == 4
                                               ? GetTotalForTaxWithheld(informative.AmountWithheld)
                                               : 0;
                result.AmountPaidMay += payment.PayDate.Month == 5
                                            ? GetTotalForAmountPaid(informative.AmountPaid)
                                            : 0;
                result.TaxWithheldMay += payment.PayDate.Month == 5
                                             ? GetTotalForTaxWithheld(informative.AmountWithheld)
                                             : 0;
                result.AmountPaidJune += payment.PayDate.Month == 6
                                             ? GetTotalForAmountPaid(informative.AmountPaid)
                                             : 0;
                result.TaxWithheldJune += payment.PayDate.Month == 6
                                              ? GetTotalForTaxWithheld(informative.AmountWithheld)
                                              : 0;
                result.AmountPaidJuly += payment.PayDate.Month == 7
                                             ? GetTotalForAmountPaid(informative.AmountPaid)
                                             : 0;
                result.TaxWithheldJuly += payment.PayDate.Month == 7
                                              ? GetTotalForTaxWithheld(informative.AmountWithheld)
                                              : 0;
                result.AmountPaidAugust += payment.PayDate.Month == 8
                                               ? GetTotalForAmountPaid(informative.AmountPaid)
                                               : 0;
                result.TaxWithheldAugust += payment.PayDate.Month == 8
                                                ? GetTotalForTaxWithheld(informative.AmountWithheld)
                                                : 0;
                result.AmountPaidSeptember += payment.PayDate.Month == 9
                                                  ? GetTotalForAmountPaid(informative.AmountPaid)
                                                  : 0;
                result.TaxWithheldSeptember += payment.PayDate.Month == 9
                                                   ? GetTotalForTaxWithheld(informative.AmountWithheld)
                                                   : 0;
                result.AmountPaidOctober += payment.PayDate.Month == 10
                                                ? GetTotalForAmountPaid(informative.AmountPaid)
                                                : 0;
                result.TaxWithheldOctober += payment.PayDate.Month == 10
                                                 ? GetTotalForTaxWithheld(informative.AmountWithheld)
                                                 : 0;
                result.AmountPaidNovember += payment.PayDate.Month == 11
                                                 ? GetTotalForAmountPaid(informative.AmountPaid)
                                                 : 0;
                result.TaxWithheldNovember += payment.PayDate.Month == 11
                                                  ? GetTotalForTaxWithheld(informative.AmountWithheld)
                                                  : 0;
                result.AmountPaidDecember += payment.PayDate.Month == 12
                                                 ? GetTotalForAmountPaid(informative.AmountPaid)
                                                 : 0;
                result.TaxWithheldDecember += payment.PayDate.Month == 12
                                                  ? GetTotalForTaxWithheld(informative.AmountWithheld)
                                                  : 0;
            }
            return result;
        }

        /// <summary>
        /// Adds the nine paid categories. Total is left out, so feeding the result back into Total
        /// never counts an amount twice.
        /// </summary>
        private static decimal GetTotalForAmountPaid(I480_6BAmountPaid amt)
        {
            return amt.PaymentsJudicial + amt.DividendsSubjectPreferentialRateSpecialAct
                   + amt.DividendsWithhold15 + amt.CompensationPaidSport
                   + amt.InterestSection04 + amt.InterestSection05B + amt.DividendsIndustrial
                   + amt.DividendsAct142017 + amt.OtherPayments;
        }

        /// <summary>
        /// Adds the same nine categories on the withheld side. It is a separate method because the
        /// paid and withheld amounts are different types.
        /// </summary>
        private static decimal GetTotalForTaxWithheld(I480_6BAmountWithheld amt)
        {
            return amt.PaymentsJudicial + amt.DividendsSubjectPreferentialRateSpecialAct
                   + amt.DividendsWithhold15 + amt.CompensationPaidSport
                   + amt.InterestSection04 + amt.InterestSection05B + amt.DividendsIndustrial
                   + amt.DividendsAct142017 + amt.OtherPayments;
        }
    }
}
