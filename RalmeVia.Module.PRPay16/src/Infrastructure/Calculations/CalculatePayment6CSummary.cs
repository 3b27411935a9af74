/*
 * Rolls a list of Payment records whose informative data is the I480_6C form into one summary
 * Payment, or into per-month totals. Sum folds every payment's paid and withheld categories into a
 * fresh accumulator Payment tagged with the caller's company and contractor ids. GetMonthlySummary
 * instead adds each payment's grand totals into the month of its PayDate. Both methods read the
 * form through InformativeJsonDocumentConverter<I480_6C>, and the monthly path uses the two
 * private helpers to collapse the thirteen categories into one paid and one withheld figure.
 */
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Module.PRPay16.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay16.Data.Enums;
using RalmeVia.Module.PRPay16.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay16.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay16.Infrastructure.Calculations
{
    public static class CalculatePayment6CSummary
    {
        /// <summary>
        /// Adds up all payments category by category, one field at a time, for both AmountPaid and
        /// AmountWithheld, so a category added to I480_6C must also be added here to reach the
        /// summary.
        /// </summary>
        public static Payment Sum(List<Payment> payments, string companyId, string contractorId)
        {
            // The seed starts with a new, empty I480_6C and already carries the requested ids, so
            // the caller gets a usable Payment even when there is nothing to add.
            var acc = new Payment { Informative = new I480_6C(), InformativeTypeId = InformativeType.I480_6C, ContractorId = contractorId, CompanyId = companyId };
            // A null or empty list returns the empty seed before Aggregate runs; Aggregate with a
            // seed would also return it, but the null check avoids an ArgumentNullException.
            if (payments == null || payments.Count == 0) return acc;

            var total = payments.Aggregate(acc, (accumulator, payment) =>
            {
                // Both the running total and the current payment are converted on every step, so
                // the accumulator's form is read back through the converter each time rather than
                // kept in a local.
                var accum6C = (I480_6C)InformativeJsonDocumentConverter<I480_6C>.Convert(accumulator);
                var payment6C = (I480_6C)InformativeJsonDocumentConverter<I480_6C>.Convert(payment);

                accum6C.AmountPaid.SalariesWagesCompensations += payment6C.AmountPaid.SalariesWagesCompensations;
                accum6C.AmountPaid.ServicesRenderedIndependentContractors += payment6C.AmountPaid.ServicesRenderedIndependentContractors;
                accum6C.AmountPaid.CompensationPaidByIntlAsscFedSportTeam += payment6C.AmountPaid.CompensationPaidByIntlAsscFedSportTeam;
                accum6C.AmountPaid.SaleOfProperty += payment6C.AmountPaid.SaleOfProperty;
                accum6C.AmountPaid.Dividends += payment6C.AmountPaid.Dividends;
                accum6C.AmountPaid.Dividends10 += payment6C.AmountPaid.Dividends10;
                accum6C.AmountPaid.Dividends15 += payment6C.AmountPaid.Dividends15;
                accum6C.AmountPaid.Royalties += payment6C.AmountPaid.Royalties;
                accum6C.AmountPaid.RoyaltiesGreater10Pct += payment6C.AmountPaid.RoyaltiesGreater10Pct;
                accum6C.AmountPaid.Interest += payment6C.AmountPaid.Interest;
                accum6C.AmountPaid.Rents += payment6C.AmountPaid.Rents;
                accum6C.AmountPaid.PublicShows += payment6C.AmountPaid.PublicShows;
                accum6C.AmountPaid.Others += payment6C.AmountPaid.Others;

                accum6C.AmountWithheld.SalariesWagesCompensations += payment6C.AmountWithheld.SalariesWagesCompensations;
                accum6C.AmountWithheld.ServicesRenderedIndependentContractors += payment6C.AmountWithheld.ServicesRenderedIndependentContractors;
                accum6C.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam += payment6C.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam;
                accum6C.AmountWithheld.SaleOfProperty += payment6C.AmountWithheld.SaleOfProperty;
                accum6C.AmountWithheld.Dividends += payment6C.AmountWithheld.Dividends;
                accum6C.AmountWithheld.Dividends10 += payment6C.AmountWithheld.Dividends10;
                accum6C.AmountWithheld.Dividends15 += payment6C.AmountWithheld.Dividends15;
                accum6C.AmountWithheld.Royalties += payment6C.AmountWithheld.Royalties;
                accum6C.AmountWithheld.RoyaltiesGreater10Pct += payment6C.AmountWithheld.RoyaltiesGreater10Pct;
                accum6C.AmountWithheld.Interest += payment6C.AmountWithheld.Interest;
                accum6C.AmountWithheld.Rents += payment6C.AmountWithheld.Rents;
                accum6C.AmountWithheld.PublicShows += payment6C.AmountWithheld.PublicShows;
                accum6C.AmountWithheld.Others += payment6C.AmountWithheld.Others;

                // The percentages are overwritten, not summed, so the result keeps the last
                // payment's values: payments with DividendsPercent 10 then 15 leave 15.
                accum6C.DividendsPercent = payment6C.DividendsPercent;
                accum6C.RoyaltiesPercent = payment6C.RoyaltiesPercent;

                // The lambda hands back the same accumulator Payment it received, so the whole
                // fold works on the single seed object.
                return accumulator;
            });

            // total is the seed object acc, so these ids are the ones it was created with; setting
            // them again makes sure the returned summary carries the caller's ids.
            total.ContractorId = contractorId;
            total.CompanyId = companyId;

            return total;
        }

        /// <summary>
        /// Buckets each payment into one of twelve month slots by PayDate.Month only, so payments
        /// from different years in the same month land in the same slot; a null list throws when
        /// the foreach starts.
        /// </summary>
        public static I48030MonthlySummary GetMonthlySummary(List<Payment> payments)
        {
            var monthlySummary = new I48030MonthlySummary();

            foreach (var payment in payments)
            {
                // The "as" cast gives null when the converted form is not an I480_6C, and such
                // payments are skipped instead of throwing.
                var monthlyPayment = (InformativeJsonDocumentConverter<I480_6C>.Convert(payment) as I480_6C);
                if (monthlyPayment != null)
                {
                    // Each pair of lines adds the totals only when the month matches and adds zero
                    // otherwise, so every payment reaches exactly one month: a March payment
                    // paying 100 in Salaries and 50 in Rents adds 150 to AmountPaidMarch and
                    // nothing elsewhere.
                    monthlySummary.AmountPaidJanuary += payment.PayDate.Month == 1 ? GetTotalForAmountPaid(monthlyPayment.AmountPaid) : decimal.Zero;
                    monthlySummary.TaxWithheldJanuary += payment.PayDate.Month == 1 ? GetTotalForTaxWithheld(monthlyPayment.AmountWithheld) : decimal.Zero;

                    monthlySummary.AmountPaidFebruary += payment.PayDate.Month == 2 ? GetTotalForAmountPaid(monthlyPayment.AmountPaid) : decimal.Zero;
                    monthlySummary.TaxWithheldFebruary += payment.PayDate.Month == 2 ? GetTotalForTaxWithheld(monthlyPayment.AmountWithheld) : decimal.Zero;

                    monthlySummary.AmountPaidMarch += payment.PayDate.Month == 3 ? GetTotalForAmountPaid(monthlyPayment.AmountPaid) : decimal.Zero;
                    monthlySummary.TaxWithheldMarch += payment.PayDate.Month == 3 ? GetTotalForTaxWithheld(monthlyPayment.AmountWithheld) : decimal.Zero;

                    monthlySummary.AmountPaidApril += payment.PayDate.Month == 4 ? GetTotalForAmountPaid(monthlyPayment.AmountPaid) : decimal.Zero;
                    monthlySummary.TaxWithheldApril += payment.PayDate.Month == 4 ? GetTotalForTaxWithheld(monthlyPayment.AmountWithheld) : decimal.Zero;

                    monthlySummary.AmountPaidMay += payment.PayDate.Month == 5 ? GetTotalForAmountPaid(monthlyPayment.AmountPaid) : decimal.Zero;
                    monthlySummary.TaxWithheldMay += payment.PayDate.Month == 5 ? GetTotalForTaxWithheld(monthlyPayment.AmountWithheld) : decimal.Zero;

                    monthlySummary.AmountPaidJune += payment.PayDate.Month == 6 ? GetTotalForAmountPaid(monthlyPayment.AmountPaid) : decimal.Zero;
                    monthlySummary.TaxWithheldJune += payment.PayDate.Month == 6 ? GetTotalForTaxWithheld(monthlyPayment.AmountWithheld) : decimal.Zero;

                    monthlySummary.AmountPaidJuly += payment.PayDate.Month == 7 ? GetTotalForAmountPaid(monthlyPayment.AmountPaid) : decimal.Zero;
                    monthlySummary.TaxWithheldJuly += payment.PayDate.Month == 7 ? GetTotalForTaxWithheld(monthlyPayment.AmountWithheld) : decimal.Zero;

                    monthlySummary.AmountPaidAugust += payment.PayDate.Month == 8 ? GetTotalForAmountPaid(monthlyPayment.AmountPaid) : decimal.Zero;
                    monthlySummary.TaxWithheldAugust += payment.PayDate.Month == 8 ? GetTotalForTaxWithheld(monthlyPayment.AmountWithheld) : decimal.Zero;

                    monthlySummary.AmountPaidSeptember += payment.PayDate.Month == 9 ? GetTotalForAmountPaid(monthlyPayment.AmountPaid) : decimal.Zero;
                    monthlySummary.TaxWithheldSeptember += payment.PayDate.Month == 9 ? GetTotalForTaxWithheld(monthlyPayment.AmountWithheld) : decimal.Zero;

                    monthlySummary.AmountPaidOctober += payment.PayDate.Month == 10 ? GetTotalForAmountPaid(monthlyPayment.AmountPaid) : decimal.Zero;
                    monthlySummary.TaxWithheldOctober += payment.PayDate.Month == 10 ? GetTotalForTaxWithheld(monthlyPayment.AmountWithheld) : decimal.Zero;

                    monthlySummary.AmountPaidNovember += payment.PayDate.Month == 11 ? GetTotalForAmountPaid(monthlyPayment.AmountPaid) : decimal.Zero;
                    monthlySummary.TaxWithheldNovember += payment.PayDate.Month == 11 ? GetTotalForTaxWithheld(monthlyPayment.AmountWithheld) : decimal.Zero;

                    monthlySummary.AmountPaidDecember += payment.PayDate.Month == 12 ? GetTotalForAmountPaid(monthlyPayment.AmountPaid) : decimal.Zero;
                    monthlySummary.TaxWithheldDecember += payment.PayDate.Month == 12 ? GetTotalForTaxWithheld(monthlyPayment.AmountWithheld) : decimal.Zero;
                }
            }

            return monthlySummary;
        }

        /// <summary>
        /// Collapses all thirteen paid categories into one figure, covering Dividends, Dividends10
        /// and Dividends15 as separate addends, the same set Sum accumulates.
        /// </summary>
        private static decimal GetTotalForAmountPaid(I480_6CAmountPaid amt)
        {
            return amt.SalariesWagesCompensations +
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
                amt.Others;
        }

        /// <summary>
        /// The withheld counterpart of GetTotalForAmountPaid, summing the same thirteen categories
        /// from AmountWithheld.
        /// </summary>
        private static decimal GetTotalForTaxWithheld(I480_6CAmountWithheld amt)
        {
            return amt.SalariesWagesCompensations +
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
                    amt.Others;
        }
    }
}
