/*
 * Totals 480.6C informative payments in two ways. Sum folds a list of payments into one Payment of
 * type I480_6C by adding each of the thirteen paid categories and thirteen withheld categories
 * pair by pair. It starts from a new seed that carries the given company and contractor ids.
 * GetMonthlySummary instead files each payment under the month of its PayDate. It uses
 * GetTotalForAmountPaid and GetTotalForTaxWithheld to reduce the thirteen categories to one paid
 * figure and one withheld figure. Both methods read each payment's informative through
 * InformativeJsonDocumentConverter, and the class keeps no state between calls.
 */
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay15.Data.Enums;
using RalmeVia.Module.PRPay15.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay15.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay15.Infrastructure.Calculations
{
    public static class CalculatePayment6CSummary
    {
        /// <summary>
        /// Returns the seed Payment itself, because the Aggregate lambda always returns its
        /// accumulator, so sum and seed are the same object. Payments are visited once each, in
        /// list order. The company and contractor ids of the result come from the parameters, never
        /// from the input payments.
        /// </summary>
        public static Payment Sum(List<Payment> payments, string companyId, string contractorId)
        {

            // The seed fixes the result's InformativeTypeId to I480_6C and gives it a new I480_6C
            // informative, whatever types the input payments carry.
            var seed = new Payment
            {
                Informative = new I480_6C(),
                InformativeTypeId = InformativeType.I480_6C,
                ContractorId = contractorId,
                CompanyId = companyId
            };

            // Null or empty input returns the seed untouched, so callers get a Payment with the
            // ids set rather than null.
            if (payments == null || payments.Count == 0)
                return seed;

            var sum = payments.Aggregate(seed, (accumulator, payment) =>
            {
                // The direct casts throw InvalidCastException if the converter returns anything
                // other than an I480_6C. If it returns null, the field reads below throw
                // NullReferenceException. GetMonthlySummary uses as instead and skips such
                // payments.
                var info = (I480_6C)InformativeJsonDocumentConverter<I480_6C>.Convert(accumulator);
                var info2 = (I480_6C)InformativeJsonDocumentConverter<I480_6C>.Convert(payment);

                // Amount Paid
                info.AmountPaid.SalariesWagesCompensations = info.AmountPaid.SalariesWagesCompensations + info2.AmountPaid.SalariesWagesCompensations;
                // Each category is added from the payment into the converted accumulator
                // informative. With a seed at zero and two payments whose Interest is 100 and 250,
                // the running Interest goes 0, 100, 350. Decimal addition throws OverflowException
                // rather than wrapping if a total passes decimal's range.
                info.AmountPaid.CompensationPaidByIntlAsscFedSportTeam = info.AmountPaid.CompensationPaidByIntlAsscFedSportTeam + info2.AmountPaid.CompensationPaidByIntlAsscFedSportTeam;
                info.AmountPaid.SaleOfProperty = info.AmountPaid.SaleOfProperty + info2.AmountPaid.SaleOfProperty;
                info.AmountPaid.Dividends = info.AmountPaid.Dividends + info2.AmountPaid.Dividends;
                info.AmountPaid.Dividends10 = info.AmountPaid.Dividends10 + info2.AmountPaid.Dividends10;
                info.AmountPaid.Dividends15 = info.AmountPaid.Dividends15 + info2.AmountPaid.Dividends15;
                info.AmountPaid.Royalties = info.AmountPaid.Royalties + info2.AmountPaid.Royalties;
                info.AmountPaid.RoyaltiesGreater10Pct = info.AmountPaid.RoyaltiesGreater10Pct + info2.AmountPaid.RoyaltiesGreater10Pct;
                info.AmountPaid.Interest = info.AmountPaid.Interest + info2.AmountPaid.Interest;
                info.AmountPaid.Rents = info.AmountPaid.Rents + info2.AmountPaid.Rents;
                info.AmountPaid.PublicShows = info.AmountPaid.PublicShows + info2.AmountPaid.PublicShows;
                info.AmountPaid.PartnershipsDistributions = info.AmountPaid.PartnershipsDistributions + info2.AmountPaid.PartnershipsDistributions;
                // These thirteen paid categories are the same ones GetTotalForAmountPaid adds. A
                // category added to one list has to be added to the other for the two methods to
                // total the same income.
                info.AmountPaid.Others = info.AmountPaid.Others + info2.AmountPaid.Others;

                // Amount Withheld
                info.AmountWithheld.SalariesWagesCompensations = info.AmountWithheld.SalariesWagesCompensations + info2.AmountWithheld.SalariesWagesCompensations;
                info.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam = info.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam + info2.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam;
                info.AmountWithheld.SaleOfProperty = info.AmountWithheld.SaleOfProperty + info2.AmountWithheld.SaleOfProperty;
                info.AmountWithheld.Dividends = info.AmountWithheld.Dividends + info2.AmountWithheld.Dividends;
                info.AmountWithheld.Dividends10 = info.AmountWithheld.Dividends10 + info2.AmountWithheld.Dividends10;
                info.AmountWithheld.Dividends15 = info.AmountWithheld.Dividends15 + info2.AmountWithheld.Dividends15;
                info.AmountWithheld.Royalties = info.AmountWithheld.Royalties + info2.AmountWithheld.Royalties;
                info.AmountWithheld.RoyaltiesGreater10Pct = info.AmountWithheld.RoyaltiesGreater10Pct + info2.AmountWithheld.RoyaltiesGreater10Pct;
                info.AmountWithheld.Interest = info.AmountWithheld.Interest + info2.AmountWithheld.Interest;
                info.AmountWithheld.Rents = info.AmountWithheld.Rents + info2.AmountWithheld.Rents;
                info.AmountWithheld.PublicShows = info.AmountWithheld.PublicShows + info2.AmountWithheld.PublicShows;
                info.AmountWithheld.PartnershipsDistributions = info.AmountWithheld.PartnershipsDistributions + info2.AmountWithheld.PartnershipsDistributions;
                info.AmountWithheld.Others = info.AmountWithheld.Others + info2.AmountWithheld.Others;

                // Return
                return accumulator;

            });

            sum.ContractorId = contractorId;
            sum.CompanyId = companyId;

            return sum;

        }
        /// <summary>
        /// Get a monthly summary for a list of 480.6C payments
        /// </summary>
        /// <param name="payments">The 480.6C payments</param>
        /// <returns>A monthly summary for the payments passed in</returns>
        public static I48030MonthlySummary GetMonthlySummary(List<Payment> payments)
        {
            // Every month starts at the I48030MonthlySummary defaults, and each payment then adds
            // to one paid field and one withheld field.
            var res = new I48030MonthlySummary();

            // There is no null guard here, so a null list throws NullReferenceException in the
            // foreach. An empty list returns the new summary unchanged.
            foreach (var payment in payments)
            {
                // as yields null instead of throwing when the converted informative is not an
                // I480_6C, so such a payment is left out of every month.
                var c6 = InformativeJsonDocumentConverter<I480_6C>.Convert(payment) as I480_6C;

                // PayDate.Month runs from 1 to 12, so exactly one month's tests below are true and
                // every other month adds zero. Take a March payment with
                // SalariesWagesCompensations 1000 and Interest 200 paid, and 150 withheld.
                // AmountPaidMarch grows by 1200, TaxWithheldMarch grows by 150, and the rest stay
                // put. The year is not checked, so payments from different years in the same month
                // add into one field.
                if (c6 != null)
                {
                    // Jan
                    res.AmountPaidJanuary +=
                        (payment.PayDate.Month == 1 ? GetTotalForAmountPaid(c6.AmountPaid) : decimal.Zero);
                    // The paid and withheld figures use the same month test, so a payment's two
                    // totals always land in the same month.
                    res.TaxWithheldJanuary +=
                        (payment.PayDate.Month == 1 ? GetTotalForTaxWithheld(c6.AmountWithheld) : decimal.Zero);

                    // Feb
                    res.AmountPaidFebruary +=
                        (payment.PayDate.Month == 2 ? GetTotalForAmountPaid(c6.AmountPaid) : decimal.Zero);
                    res.TaxWithheldFebruary +=
                        (payment.PayDate.Month == 2 ? GetTotalForTaxWithheld(c6.AmountWithheld) : decimal.Zero);

                    // Mar
                    res.AmountPaidMarch +=
                        (payment.PayDate.Month == 3 ? GetTotalForAmountPaid(c6.AmountPaid) : decimal.Zero);
                    res.TaxWithheldMarch +=
                        (payment.PayDate.Month == 3 ? GetTotalForTaxWithheld(c6.AmountWithheld) : decimal.Zero);

                    // Apr
                    res.AmountPaidApril +=
                        (payment.PayDate.Month == 4 ? GetTotalForAmountPaid(c6.AmountPaid) : decimal.Zero);
                    res.TaxWithheldApril +=
                        (payment.PayDate.Month == 4 ? GetTotalForTaxWithheld(c6.AmountWithheld) : decimal.Zero);

                    // May
                    res.AmountPaidMay +=
                        (payment.PayDate.Month == 5 ? GetTotalForAmountPaid(c6.AmountPaid) : decimal.Zero);
                    res.TaxWithheldMay +=
                        (payment.PayDate.Month == 5 ? GetTotalForTaxWithheld(c6.AmountWithheld) : decimal.Zero);

                    // Jun
                    res.AmountPaidJune +=
                        (payment.PayDate.Month == 6 ? GetTotalForAmountPaid(c6.AmountPaid) : decimal.Zero);
                    res.TaxWithheldJune +=
                        (payment.PayDate.Month == 6 ? GetTotalForTaxWithheld(c6.AmountWithheld) : decimal.Zero);

                    // Jul
                    res.AmountPaidJuly +=
                        (payment.PayDate.Month == 7 ? GetTotalForAmountPaid(c6.AmountPaid) : decimal.Zero);
                    res.TaxWithheldJuly +=
                        (payment.PayDate.Month == 7 ? GetTotalForTaxWithheld(c6.AmountWithheld) : decimal.Zero);

                    // Aug
                    res.AmountPaidAugust +=
                        (payment.PayDate.Month == 8 ? GetTotalForAmountPaid(c6.AmountPaid) : decimal.Zero);
                    res.TaxWithheldAugust +=
                        (payment.PayDate.Month == 8 ? GetTotalForTaxWithheld(c6.AmountWithheld) : decimal.Zero);

                    // Sep
                    res.AmountPaidSeptember +=
                        (payment.PayDate.Month == 9 ? GetTotalForAmountPaid(c6.AmountPaid) : decimal.Zero);
                    res.TaxWithheldSeptember +=
                        (payment.PayDate.Month == 9 ? GetTotalForTaxWithheld(c6.AmountWithheld) : decimal.Zero);

                    // Oct
                    res.AmountPaidOctober +=
                        (payment.PayDate.Month == 10 ? GetTotalForAmountPaid(c6.AmountPaid) : decimal.Zero);
                    res.TaxWithheldOctober +=
                        (payment.PayDate.Month == 10 ? GetTotalForTaxWithheld(c6.AmountWithheld) : decimal.Zero);

                    // Nov
                    res.AmountPaidNovember +=
                        (payment.PayDate.Month == 11 ? GetTotalForAmountPaid(c6.AmountPaid) : decimal.Zero);
                    res.TaxWithheldNovember +=
                        (payment.PayDate.Month == 11 ? GetTotalForTaxWithheld(c6.AmountWithheld) : decimal.Zero);

                    // Dec
                    res.AmountPaidDecember +=
                        (payment.PayDate.Month == 12 ? GetTotalForAmountPaid(c6.AmountPaid) : decimal.Zero);
                    res.TaxWithheldDecember +=
                        (payment.PayDate.Month == 12 ? GetTotalForTaxWithheld(c6.AmountWithheld) : decimal.Zero);
                }
            }
           
            return res;
        }
        /// <summary>
        /// Get the amount for payment.
        /// </summary>
        /// <param name="amt">The 480.6 amount pay payload</param>
        /// <returns>The total for the 480.6 payment</returns>
        private static decimal GetTotalForAmountPaid(I480_6CAmountPaid amt)
        {
            // Adds the same thirteen categories that Sum adds field by field. Dividends 300,
            // Dividends10 50 and Rents 700 with all else zero give 1050. amt must not be null.
            return amt.SalariesWagesCompensations + amt.CompensationPaidByIntlAsscFedSportTeam + amt.SaleOfProperty +
                amt.Dividends + amt.Dividends10 + amt.Dividends15 + amt.Royalties + amt.RoyaltiesGreater10Pct +
                amt.Interest + amt.Rents + amt.PublicShows + amt.PartnershipsDistributions + amt.Others;
        }
        /// <summary>
        /// Get the amount for withheld.
        /// </summary>
        /// <param name="amt">The 480.6 amount withheld payload</param>
        /// <returns>The total for the 480.6 withheld</returns>
        private static decimal GetTotalForTaxWithheld(I480_6CAmountWithheld amt)
        {
            // Mirrors GetTotalForAmountPaid field for field over the withheld categories, so a
            // month's paid and withheld figures cover the same thirteen categories.
            return amt.SalariesWagesCompensations + amt.CompensationPaidByIntlAsscFedSportTeam + amt.SaleOfProperty +
                amt.Dividends + amt.Dividends10 + amt.Dividends15 + amt.Royalties + amt.RoyaltiesGreater10Pct +
                amt.Interest + amt.Rents + amt.PublicShows + amt.PartnershipsDistributions + amt.Others;
        }


    }

}
