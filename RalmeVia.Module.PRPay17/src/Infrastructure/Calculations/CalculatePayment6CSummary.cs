/*
 * Builds the combined 480.6C totals for a list of payments, for one company and contractor, and
 * spreads each payment's totals across the twelve months of the year. Sum folds all payments into
 * one new Payment that carries a new I480_6C informative, adding each paid and withheld category
 * in turn. GetMonthlySummary reads each payment's I480_6C data and adds its grand totals to the
 * month of its PayDate. Both methods get a typed view of a payment's informative through
 * InformativeJsonDocumentConverter<I480_6C>.Convert. The two private helpers reduce one AmountPaid
 * or AmountWithheld block to a single decimal.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Data.Impl;
using RalmeVia.Module.PRPay17.Mappings.Resolvers.Payment;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay17.Infrastructure.Calculations
{
    public static class CalculatePayment6CSummary
    {
        /// <summary>
        /// Returns one Payment whose I480_6C holds, per category, the sum over all payments, with
        /// the given company and contractor ids stamped on it; the input payments are only read.
        /// </summary>
        public static Payment Sum(List<Payment> payments, string companyId, string contractorId)
        {
            // The seed is a new Payment with a new I480_6C and the 480.6C type id, so every sum
            // starts from that object's amounts rather than from any input payment.
            var start = new Payment()
            {
                Informative = new I480_6C(),
                InformativeTypeId = InformativeType.I480_6C,
                ContractorId = contractorId,
                CompanyId = companyId
            };
            // A null or empty list still yields a valid 480.6C Payment for the ids, holding a new
            // I480_6C that no payment has added to.
            if (payments == null || payments.Count == 0) return start;
            // Each step returns the same accumulator instance, so Aggregate hands back the seed
            // Payment after the last payment has been added.
            var total = payments.Aggregate(start, (accumulator, payment) =>
            {
                var accInfo = (I480_6C)InformativeJsonDocumentConverter<I480_6C>.Convert(accumulator);
                var payInfo = (I480_6C)InformativeJsonDocumentConverter<I480_6C>.Convert(payment);
                // The thirteen paid categories are added one field at a time; Dividends,
                // Dividends10 and Dividends15 are kept as separate totals, as are Royalties and
                // RoyaltiesGreater10Pct.
                accInfo.AmountPaid.SalariesWagesCompensations += payInfo.AmountPaid.SalariesWagesCompensations;
                accInfo.AmountPaid.ServicesRenderedIndependentContractors += payInfo.AmountPaid.ServicesRenderedIndependentContractors;
                accInfo.AmountPaid.CompensationPaidByIntlAsscFedSportTeam += payInfo.AmountPaid.CompensationPaidByIntlAsscFedSportTeam;
                accInfo.AmountPaid.SaleOfProperty += payInfo.AmountPaid.SaleOfProperty;
                accInfo.AmountPaid.Dividends += payInfo.AmountPaid.Dividends;
                accInfo.AmountPaid.Dividends10 += payInfo.AmountPaid.Dividends10;
                accInfo.AmountPaid.Dividends15 += payInfo.AmountPaid.Dividends15;
                accInfo.AmountPaid.Royalties += payInfo.AmountPaid.Royalties;
                accInfo.AmountPaid.RoyaltiesGreater10Pct += payInfo.AmountPaid.RoyaltiesGreater10Pct;
                accInfo.AmountPaid.Interest += payInfo.AmountPaid.Interest;
                accInfo.AmountPaid.Rents += payInfo.AmountPaid.Rents;
                accInfo.AmountPaid.PublicShows += payInfo.AmountPaid.PublicShows;
                accInfo.AmountPaid.Others += payInfo.AmountPaid.Others;
                // The same thirteen categories are then added for the withheld amounts.
                accInfo.AmountWithheld.SalariesWagesCompensations += payInfo.AmountWithheld.SalariesWagesCompensations;
                accInfo.AmountWithheld.ServicesRenderedIndependentContractors += payInfo.AmountWithheld.ServicesRenderedIndependentContractors;
                accInfo.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam += payInfo.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam;
                accInfo.AmountWithheld.SaleOfProperty += payInfo.AmountWithheld.SaleOfProperty;
                accInfo.AmountWithheld.Dividends += payInfo.AmountWithheld.Dividends;
                accInfo.AmountWithheld.Dividends10 += payInfo.AmountWithheld.Dividends10;
                accInfo.AmountWithheld.Dividends15 += payInfo.AmountWithheld.Dividends15;
                accInfo.AmountWithheld.Royalties += payInfo.AmountWithheld.Royalties;
                accInfo.AmountWithheld.RoyaltiesGreater10Pct += payInfo.AmountWithheld.RoyaltiesGreater10Pct;
                accInfo.AmountWithheld.Interest += payInfo.AmountWithheld.Interest;
                accInfo.AmountWithheld.Rents += payInfo.AmountWithheld.Rents;
                accInfo.AmountWithheld.PublicShows += payInfo.AmountWithheld.PublicShows;
                accInfo.AmountWithheld.Others += payInfo.AmountWithheld.Others;
                // The percentages are overwritten, not summed, so the result keeps the last
                // payment's values: for payments with DividendsPercent 10 then 15, the total shows
                // 15.
                accInfo.DividendsPercent = payInfo.DividendsPercent;
                accInfo.RoyaltiesPercent = payInfo.RoyaltiesPercent;
                return accumulator;
            });
            // The ids are set again on the returned instance; for a non-empty list this is the
            // seed, which was already built with these values.
            total.ContractorId = contractorId;
            total.CompanyId = companyId;
            return total;
        }

        /// <summary>
        /// Unlike Sum, this method needs a non-null list, because the foreach reads it directly; an
        /// empty list returns a summary with every month left at its initial values.
        /// </summary>
        public static Models.I48030MonthlySummary GetMonthlySummary(List<Payment> payments)
        {
            var monthlySummary = new Models.I48030MonthlySummary();

            foreach (var payment in payments)
            {
                // The type pattern skips any payment whose converted informative is null or not an
                // I480_6C, so such payments add nothing.
                if (InformativeJsonDocumentConverter<I480_6C>.Convert(payment) is I480_6C info)
                {
                    // PayDate.Month is always 1 to 12, so exactly one month pair gets the
                    // payment's totals and the others add 0. Example: a payment dated in March
                    // with 100 in salaries and 50 in interest paid adds 150 to AmountPaidMarch.
                    monthlySummary.AmountPaidJanuary += payment.PayDate.Month == 1 ? GetTotalForAmountPaid(info.AmountPaid) : 0;
                    monthlySummary.TaxWithheldJanuary += payment.PayDate.Month == 1 ? GetTotalForTaxWithheld(info.AmountWithheld) : 0;
                    monthlySummary.AmountPaidFebruary += payment.PayDate.Month == 2 ? GetTotalForAmountPaid(info.AmountPaid) : 0;
                    monthlySummary.TaxWithheldFebruary += payment.PayDate.Month == 2 ? GetTotalForTaxWithheld(info.AmountWithheld) : 0;
                    monthlySummary.AmountPaidMarch += payment.PayDate.Month == 3 ? GetTotalForAmountPaid(info.AmountPaid) : 0;
                    monthlySummary.TaxWithheldMarch += payment.PayDate.Month == 3 ? GetTotalForTaxWithheld(info.AmountWithheld) : 0;
                    monthlySummary.AmountPaidApril += payment.PayDate.Month == 4 ? GetTotalForAmountPaid(info.AmountPaid) : 0;
                    monthlySummary.TaxWithheldApril += payment.PayDate.Month == 4 ? GetTotalForTaxWithheld(info.AmountWithheld) : 0;
                    monthlySummary.AmountPaidMay += payment.PayDate.Month == 5 ? GetTotalForAmountPaid(info.AmountPaid) : 0;
                    monthlySummary.TaxWithheldMay += payment.PayDate.Month == 5 ? GetTotalForTaxWithheld(info.AmountWithheld) : 0;
                    monthlySummary.AmountPaidJune += payment.PayDate.Month == 6 ? GetTotalForAmountPaid(info.AmountPaid) : 0;
                    monthlySummary.TaxWithheldJune += payment.PayDate.Month == 6 ? GetTotalForTaxWithheld(info.AmountWithheld) : 0;
                    monthlySummary.AmountPaidJuly += payment.PayDate.Month == 7 ? GetTotalForAmountPaid(info.AmountPaid) : 0;
                    monthlySummary.TaxWithheldJuly += payment.PayDate.Month == 7 ? GetTotalForTaxWithheld(info.AmountWithheld) : 0;
                    monthlySummary.AmountPaidAugust += payment.PayDate.Month == 8 ? GetTotalForAmountPaid(info.AmountPaid) : 0;
                    monthlySummary.TaxWithheldAugust += payment.PayDate.Month == 8 ? GetTotalForTaxWithheld(info.AmountWithheld) : 0;
                    monthlySummary.AmountPaidSeptember += payment.PayDate.Month == 9 ? GetTotalForAmountPaid(info.AmountPaid) : 0;
                    monthlySummary.TaxWithheldSeptember += payment.PayDate.Month == 9 ? GetTotalForTaxWithheld(info.AmountWithheld) : 0;
                    monthlySummary.AmountPaidOctober += payment.PayDate.Month == 10 ? GetTotalForAmountPaid(info.AmountPaid) : 0;
                    monthlySummary.TaxWithheldOctober += payment.PayDate.Month == 10 ? GetTotalForTaxWithheld(info.AmountWithheld) : 0;
                    monthlySummary.AmountPaidNovember += payment.PayDate.Month == 11 ? GetTotalForAmountPaid(info.AmountPaid) : 0;
                    monthlySummary.TaxWithheldNovember += payment.PayDate.Month == 11 ? GetTotalForTaxWithheld(info.AmountWithheld) : 0;
                    monthlySummary.AmountPaidDecember += payment.PayDate.Month == 12 ? GetTotalForAmountPaid(info.AmountPaid) : 0;
                    monthlySummary.TaxWithheldDecember += payment.PayDate.Month == 12 ? GetTotalForTaxWithheld(info.AmountWithheld) : 0;
                }
            }

            return monthlySummary;
        }

        /// <summary>
        /// Adds all thirteen paid categories into one decimal; decimal addition throws
        /// OverflowException if the sum goes out of range.
        /// </summary>
        static decimal GetTotalForAmountPaid(I480_6CAmountPaid amt) =>
            amt.SalariesWagesCompensations + amt.ServicesRenderedIndependentContractors + 
                amt.CompensationPaidByIntlAsscFedSportTeam + amt.SaleOfProperty + 
                amt.Dividends + amt.Dividends10 + amt.Dividends15 + amt.Royalties + 
                amt.RoyaltiesGreater10Pct + amt.Interest + amt.Rents + amt.PublicShows + amt.Others;

        /// <summary>
        /// Adds the thirteen withheld categories in the same way.
        /// </summary>
        static decimal GetTotalForTaxWithheld(I480_6CAmountWithheld amt) => 
            amt.SalariesWagesCompensations + amt.ServicesRenderedIndependentContractors + 
                amt.CompensationPaidByIntlAsscFedSportTeam + amt.SaleOfProperty + 
                amt.Dividends + amt.Dividends10 + amt.Dividends15 + amt.Royalties + 
                amt.RoyaltiesGreater10Pct + amt.Interest + amt.Rents + amt.PublicShows + amt.Others;
    }
}
