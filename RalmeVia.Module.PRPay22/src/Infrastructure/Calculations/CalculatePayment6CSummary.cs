/*
 * Rolls up I480_6C payments for one contractor and company. Sum folds a list of Payment records,
 * taken in PayDate order, into one new Payment whose I480_6C informative holds the field-by-field
 * totals of amounts paid and tax withheld. InformativeLinesTotalByMonth calls Sum once per
 * calendar month and passes each monthly sum through PaymentToInformativeMapper to fill a
 * twelve-slot Informative4806C result. GetMonthlySummary works differently: it reads each
 * payment's informative directly and adds one grand paid total and one grand withheld total into
 * the month slot for its PayDate, using the two private total helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Entities.Informatives;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Mappings;
using RalmeVia.Module.PRPay22.Models.I480;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    /// <summary>
    /// Has no fields; each method builds its result from its arguments.
    /// </summary>
    public static class CalculatePayment6CSummary
    {
        /// <summary>
        /// Accepts a null or empty list. The returned object is always the seed built below,
        /// because every fold step hands back the same accumulator, so callers get a new Payment
        /// rather than one of the inputs.
        /// </summary>
        public static Payment Sum(List<Payment> payments, string companyId, string contractorId)
        {
            // This is the seed of the fold: a new I480_6C informative, tagged with
            // InformativeType.I480_6C and the caller's ids. Every addition below starts from the
            // values a new I480_6C holds.
            var result =  new Payment
                    {
                        Informative = new I480_6C(),
                        InformativeTypeId = InformativeType.I480_6C,
                        ContractorId = contractorId,
                        CompanyId = companyId
                    };

            // With nothing to add, the blank seed is returned as is, so
            // InformativeLinesTotalByMonth still gets a typed Payment for months without payments.
            if (payments == null || payments.Count == 0)
                return result;

            // Sorting by PayDate matters only for the two percent fields below, where the latest
            // positive value wins; the sums do not depend on order. Aggregate passes the seed in
            // as accumulator, and each step returns that same object, so paymentSum and result are
            // one Payment.
            var paymentSum =  payments.OrderBy(x => x.PayDate)
                .Aggregate(result, (accumulator, payment) =>
                    {
                        // Both sides go through the converter on every step, and the additions are
                        // made on the I480_6C returned for the accumulator. The casts are direct,
                        // so a converter result of another type throws InvalidCastException
                        // instead of being skipped, unlike the as checks in GetMonthlySummary.
                        var accumInformative = (I480_6C)InformativeJsonDocumentConverter<I480_6C>.Convert(accumulator);

                        var nextInformative = (I480_6C)InformativeJsonDocumentConverter<I480_6C>.Convert(payment);

                        // Sum Amount Paid
                        accumInformative.AmountPaid.SalariesWagesCompensations += nextInformative.AmountPaid.SalariesWagesCompensations;
                        accumInformative.AmountPaid.ServicesRenderedIndependentContractors += nextInformative.AmountPaid.ServicesRenderedIndependentContractors;
                        accumInformative.AmountPaid.CompensationPaidByIntlAsscFedSportTeam += nextInformative.AmountPaid.CompensationPaidByIntlAsscFedSportTeam;
                        accumInformative.AmountPaid.SaleOfProperty += nextInformative.AmountPaid.SaleOfProperty;
                        accumInformative.AmountPaid.Dividends += nextInformative.AmountPaid.Dividends;
                        accumInformative.AmountPaid.Dividends10 += nextInformative.AmountPaid.Dividends10;
                        accumInformative.AmountPaid.Dividends15 += nextInformative.AmountPaid.Dividends15;
                        accumInformative.AmountPaid.Royalties += nextInformative.AmountPaid.Royalties;
                        accumInformative.AmountPaid.RoyaltiesGreater10Pct += nextInformative.AmountPaid.RoyaltiesGreater10Pct;
                        accumInformative.AmountPaid.Interest += nextInformative.AmountPaid.Interest;
                        accumInformative.AmountPaid.Rents += nextInformative.AmountPaid.Rents;
                        accumInformative.AmountPaid.PublicShows += nextInformative.AmountPaid.PublicShows;
                        accumInformative.AmountPaid.Others += nextInformative.AmountPaid.Others;
                        // These last two paid categories are added here but have no withheld
                        // counterpart in the block below.
                        accumInformative.AmountPaid.PaymentsForServicesRenderedOutsideOfPuertoRico += nextInformative.AmountPaid.PaymentsForServicesRenderedOutsideOfPuertoRico;
                        accumInformative.AmountPaid.OtherPaymentsNotSubjectWithholding += nextInformative.AmountPaid.OtherPaymentsNotSubjectWithholding;

                        // Sum Tax Withheld
                        accumInformative.AmountWithheld.SalariesWagesCompensations += nextInformative.AmountWithheld.SalariesWagesCompensations;
                        accumInformative.AmountWithheld.ServicesRenderedIndependentContractors += nextInformative.AmountWithheld.ServicesRenderedIndependentContractors;
                        accumInformative.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam += nextInformative.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam;
                        accumInformative.AmountWithheld.SaleOfProperty += nextInformative.AmountWithheld.SaleOfProperty;
                        accumInformative.AmountWithheld.Dividends += nextInformative.AmountWithheld.Dividends;
                        accumInformative.AmountWithheld.Dividends10 += nextInformative.AmountWithheld.Dividends10;
                        accumInformative.AmountWithheld.Dividends15 += nextInformative.AmountWithheld.Dividends15;
                        accumInformative.AmountWithheld.Royalties += nextInformative.AmountWithheld.Royalties;
                        accumInformative.AmountWithheld.RoyaltiesGreater10Pct += nextInformative.AmountWithheld.RoyaltiesGreater10Pct;
                        accumInformative.AmountWithheld.Interest += nextInformative.AmountWithheld.Interest;
                        accumInformative.AmountWithheld.Rents += nextInformative.AmountWithheld.Rents;
                        accumInformative.AmountWithheld.PublicShows += nextInformative.AmountWithheld.PublicShows;
                        accumInformative.AmountWithheld.Others += nextInformative.AmountWithheld.Others;
                        // ProfesionalAndAdvisorAct48 is accumulated only on the withheld side, and
                        // GetTotalForTaxWithheld does not include it.
                        accumInformative.AmountWithheld.ProfesionalAndAdvisorAct48 += nextInformative.AmountWithheld.ProfesionalAndAdvisorAct48;

                        // The percent fields are not summed. A positive percent on the current
                        // payment replaces the running one, while zero or a negative value keeps
                        // it, so the result holds the last positive value in PayDate order.
                        // Example: percents 10, 0, 15 give 15; percents 10, 0 give 10; all zeros
                        // leave the seed's value.
                        accumInformative.DividendsPercent    = nextInformative.DividendsPercent > 0 ? nextInformative.DividendsPercent : accumInformative.DividendsPercent;
                        accumInformative.RoyaltiesPercent    = nextInformative.RoyaltiesPercent > 0 ? nextInformative.RoyaltiesPercent : accumInformative.RoyaltiesPercent;

                        // Returning the accumulator passes the same Payment to the next step, so
                        // all additions land on one object.
                        return accumulator;
                    });

            // The caller's ids are written onto the folded Payment once more before it is
            // returned.
            paymentSum.ContractorId = contractorId;
            paymentSum.CompanyId = companyId;

            return paymentSum;
        }

        /// <summary>
        /// Builds one Informative4806C per calendar month from the contractor's payments. payments
        /// and contractor must not be null, because FindAll and contractor.Id are used without
        /// checks. Months are matched by PayDate.Month only, so payments from different years that
        /// share a month are summed together.
        /// </summary>
        public static InformativeLinesTotalByMonth<Informative4806C> InformativeLinesTotalByMonth(List<Payment> payments, string companyId, Contractor contractor)
        {
            var result =  new InformativeLinesTotalByMonth<Informative4806C>();
            Payment paymentSum;
            // month runs from 1 through 12 inclusive. Sum is called for every month, including
            // months with no payments; those get the blank seed and are still mapped.
            for (var month = 1; month < 13; month++)
            {
                paymentSum = Sum(payments.FindAll(x => x.PayDate.Month == month), companyId, contractor.Id);

                // The mapper receives the summed Payment and the contractor. The cast is direct,
                // so a non-null result of another type throws.
                var informative = (Informative4806C)PaymentToInformativeMapper.Map(InformativeType.I480_6C, paymentSum, contractor);

                // A null mapping stops the loop outright. That month and every later one stay at
                // their defaults in result, while earlier months keep what was assigned. Example:
                // null in April leaves January to March set and April to December untouched.
                if (informative == null)
                    break;

                // Routes the month number to its named property. month never leaves 1 to 12, so no
                // default case is needed.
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
        /// Returns paid and withheld totals for each month as flat decimals, without going through
        /// Sum or the mapper. payments must not be null, since foreach runs on it directly; an
        /// empty list gives a summary with no additions.
        /// </summary>
        public static I48030MonthlySummary GetMonthlySummary(List<Payment> payments)
        {
            var monthlySummary = new I48030MonthlySummary();

            foreach(var payment in payments)
            {
                // Unlike Sum, the as cast lets a payment whose informative is not an I480_6C be
                // skipped silently instead of throwing.
                var informative = InformativeJsonDocumentConverter<I480_6C>.Convert(payment) as I480_6C;
                if(informative != null)
                {
                    // Each payment adds to exactly one month pair, and the other eleven pairs get
                    // 0. Example: a March payment whose paid fields total 100 and withheld fields
                    // total 10 raises AmountPaidMarch by 100 and TaxWithheldMarch by 10. The year
                    // is ignored here as well.
                    monthlySummary.AmountPaidJanuary += payment.PayDate.Month == 1 ? GetTotalForAmountPaid(informative.AmountPaid) : 0;
                    monthlySummary.TaxWithheldJanuary += payment.PayDate.Month == 1 ? GetTotalForTaxWithheld(informative.AmountWithheld) : 0;

                    monthlySummary.AmountPaidFebruary += payment.PayDate.Month == 2 ? GetTotalForAmountPaid(informative.AmountPaid) : 0;
                    monthlySummary.TaxWithheldFebruary += payment.PayDate.Month == 2 ? GetTotalForTaxWithheld(informative.AmountWithheld) : 0;

                    monthlySummary.AmountPaidMarch += payment.PayDate.Month == 3 ? GetTotalForAmountPaid(informative.AmountPaid) : 0;
                    monthlySummary.TaxWithheldMarch += payment.PayDate.Month == 3 ? GetTotalForTaxWithheld(informative.AmountWithheld) : 0;

                    monthlySummary.AmountPaidApril += payment.PayDate.Month == 4 ? GetTotalForAmountPaid(informative.AmountPaid) : 0;
                    monthlySummary.TaxWithheldApril += payment.PayDate.Month == 4 ? GetTotalForTaxWithheld(informative.AmountWithheld) : 0;

                    monthlySummary.AmountPaidMay += payment.PayDate.Month == 5 ? GetTotalForAmountPaid(informative.AmountPaid) : 0;
                    monthlySummary.TaxWithheldMay += payment.PayDate.Month == 5 ? GetTotalForTaxWithheld(informative.AmountWithheld) : 0;

                    monthlySummary.AmountPaidJune += payment.PayDate.Month == 6 ? GetTotalForAmountPaid(informative.AmountPaid) : 0;
                    monthlySummary.TaxWithheldJune += payment.PayDate.Month == 6 ? GetTotalForTaxWithheld(informative.AmountWithheld) : 0;

                    monthlySummary.AmountPaidJuly += payment.PayDate.Month == 7 ? GetTotalForAmountPaid(informative.AmountPaid) : 0;
                    monthlySummary.TaxWithheldJuly += payment.PayDate.Month == 7 ? GetTotalForTaxWithheld(informative.AmountWithheld) : 0;

                    monthlySummary.AmountPaidAugust += payment.PayDate.Month == 8 ? GetTotalForAmountPaid(informative.AmountPaid) : 0;
                    monthlySummary.TaxWithheldAugust += payment.PayDate.Month == 8 ? GetTotalForTaxWithheld(informative.AmountWithheld) : 0;

                    monthlySummary.AmountPaidSeptember += payment.PayDate.Month == 9 ? GetTotalForAmountPaid(informative.AmountPaid) : 0;
                    monthlySummary.TaxWithheldSeptember += payment.PayDate.Month == 9 ? GetTotalForTaxWithheld(informative.AmountWithheld) : 0;

                    monthlySummary.AmountPaidOctober += payment.PayDate.Month == 10 ? GetTotalForAmountPaid(informative.AmountPaid) : 0;
                    monthlySummary.TaxWithheldOctober += payment.PayDate.Month == 10 ? GetTotalForTaxWithheld(informative.AmountWithheld) : 0;

                    monthlySummary.AmountPaidNovember += payment.PayDate.Month == 11 ? GetTotalForAmountPaid(informative.AmountPaid) : 0;
                    monthlySummary.TaxWithheldNovember += payment.PayDate.Month == 11 ? GetTotalForTaxWithheld(informative.AmountWithheld) : 0;

                    monthlySummary.AmountPaidDecember += payment.PayDate.Month == 12 ? GetTotalForAmountPaid(informative.AmountPaid) : 0;
                    monthlySummary.TaxWithheldDecember += payment.PayDate.Month == 12 ? GetTotalForTaxWithheld(informative.AmountWithheld) : 0;
                }
            }

            return monthlySummary;
        }

        /// <summary>
        /// Adds all fifteen AmountPaid categories, the same set that Sum accumulates field by
        /// field, into one decimal.
        /// </summary>
        private static decimal GetTotalForAmountPaid(I480_6CAmountPaid amt)
            => (amt.SalariesWagesCompensations +
                amt.ServicesRenderedIndependentContractors +
                amt.CompensationPaidByIntlAsscFedSportTeam +
                amt.SaleOfProperty +
                amt.Dividends +
                amt.Dividends10 +
                amt.Dividends15 +
                amt.Royalties +
                amt.RoyaltiesGreater10Pct +
                amt.Interest +
                amt.Rents +
                amt.PublicShows +
                amt.Others +
                amt.PaymentsForServicesRenderedOutsideOfPuertoRico +
                amt.OtherPaymentsNotSubjectWithholding);

        /// <summary>
        /// Adds the thirteen withheld categories that are shared with the paid side.
        /// ProfesionalAndAdvisorAct48, which Sum does accumulate, is not part of this total.
        /// </summary>
        private static decimal GetTotalForTaxWithheld(I480_6CAmountWithheld amt)
            => (amt.SalariesWagesCompensations +
                amt.ServicesRenderedIndependentContractors +
                amt.CompensationPaidByIntlAsscFedSportTeam +
                amt.SaleOfProperty +
                amt.Dividends +
                amt.Dividends10 +
                amt.Dividends15 +
                amt.Royalties +
                amt.RoyaltiesGreater10Pct +
                amt.Interest +
                amt.Rents +
                amt.PublicShows +
                amt.Others);
    }
}
