/*
 * Combines I480_6AB informative payment records. Sum folds a list of payments into one Payment
 * whose I480_6AB informative holds field-by-field totals, tagged with the given company and
 * contractor ids. GetMonthlySummary spreads each payment's paid and withheld totals into twelve
 * month buckets. Both read each payment's informative through
 * InformativeJsonDocumentConverter<I480_6AB>.Convert. The two private helpers decide which
 * AmountPaid and AmountWithheld fields count toward a month's totals.
 */
using System.Linq;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Mappings.Resolvers.Payment;

namespace RalmeVia.Module.PRPay17.Infrastructure.Calculations {
    public static class CalculatePayment6ABSummary {
        /// <summary>
        /// Null or empty input yields a blank Payment with a new I480_6AB informative and the given
        /// ids. Otherwise the payments are folded into that same blank Payment.
        /// </summary>
        public static Payment Sum(System.Collections.Generic.List<Payment> payments, string companyId, string contractorId) {
            var emptyPayment = new Payment {
                Informative = new I480_6AB(),
                InformativeTypeId = InformativeType.I480_6AB,
                ContractorId = contractorId,
                CompanyId = companyId
            };
            if (payments == null || payments.Count == 0)
                return emptyPayment;

            // The seed emptyPayment is the accumulator on every step, and the lambda returns it
            // unchanged. The running totals are therefore written only to the I480_6AB object that
            // Convert yields for the accumulator.
            var payment6Ab = payments.Aggregate(emptyPayment, (accumulator, payment) => {
                var infAccum = (I480_6AB)InformativeJsonDocumentConverter<I480_6AB>.Convert(accumulator);
                var infPayment = (I480_6AB)InformativeJsonDocumentConverter<I480_6AB>.Convert(payment);
                // DividendsPercent is copied, not summed, so the last payment's value wins.
                // Example: percents of 10 then 15 leave 15.
                infAccum.DividendsPercent = infPayment.DividendsPercent;
                infAccum.IndividualExpenses += infPayment.IndividualExpenses;
                infAccum.CorporationExpenses += infPayment.CorporationExpenses;

                // AmountPaid accumulates 17 fields. Commissions, Rents, DividendsNoWithholding,
                // DebtDischarge and GrossProceeds are among them, even though
                // GetTotalForAmountPaid leaves them out of the monthly totals.
                infAccum.AmountPaid.PaymentsIndividual += infPayment.AmountPaid.PaymentsIndividual;
                infAccum.AmountPaid.PaymentsCorporation += infPayment.AmountPaid.PaymentsCorporation;
                infAccum.AmountPaid.PaymentsJudicial += infPayment.AmountPaid.PaymentsJudicial;
                infAccum.AmountPaid.Commissions += infPayment.AmountPaid.Commissions;
                infAccum.AmountPaid.Rents += infPayment.AmountPaid.Rents;
                infAccum.AmountPaid.DividendsNoWithholding += infPayment.AmountPaid.DividendsNoWithholding;
                infAccum.AmountPaid.DividendsWithhold10 += infPayment.AmountPaid.DividendsWithhold10;
                infAccum.AmountPaid.DividendsWithhold15 += infPayment.AmountPaid.DividendsWithhold15;
                infAccum.AmountPaid.DividendsIndustrial += infPayment.AmountPaid.DividendsIndustrial;
                infAccum.AmountPaid.CapitalGainDistributions += infPayment.AmountPaid.CapitalGainDistributions;
                infAccum.AmountPaid.InterestSection04 += infPayment.AmountPaid.InterestSection04;
                infAccum.AmountPaid.InterestSection05B += infPayment.AmountPaid.InterestSection05B;
                infAccum.AmountPaid.CompensationPaidSport += infPayment.AmountPaid.CompensationPaidSport;
                infAccum.AmountPaid.DebtDischarge += infPayment.AmountPaid.DebtDischarge;
                infAccum.AmountPaid.DividendsAct142017 += infPayment.AmountPaid.DividendsAct142017;
                infAccum.AmountPaid.OtherPayments += infPayment.AmountPaid.OtherPayments;
                infAccum.AmountPaid.GrossProceeds += infPayment.AmountPaid.GrossProceeds;

                infAccum.AmountWithheld.PaymentsIndividual += infPayment.AmountWithheld.PaymentsIndividual;
                infAccum.AmountWithheld.PaymentsCorporation += infPayment.AmountWithheld.PaymentsCorporation;
                infAccum.AmountWithheld.PaymentsJudicial += infPayment.AmountWithheld.PaymentsJudicial;
                infAccum.AmountWithheld.DividendsWithhold10 += infPayment.AmountWithheld.DividendsWithhold10;
                infAccum.AmountWithheld.DividendsWithhold15 += infPayment.AmountWithheld.DividendsWithhold15;
                infAccum.AmountWithheld.DividendsIndustrial += infPayment.AmountWithheld.DividendsIndustrial;
                infAccum.AmountWithheld.InterestSection04 += infPayment.AmountWithheld.InterestSection04;
                infAccum.AmountWithheld.InterestSection05B += infPayment.AmountWithheld.InterestSection05B;
                infAccum.AmountWithheld.CompensationPaidSport += infPayment.AmountWithheld.CompensationPaidSport;
                infAccum.AmountWithheld.DividendsAct142017 += infPayment.AmountWithheld.DividendsAct142017;
                infAccum.AmountWithheld.OtherPayments += infPayment.AmountWithheld.OtherPayments;

                return accumulator;
            });
            payment6Ab.ContractorId = contractorId;
            payment6Ab.CompanyId = companyId;

            return payment6Ab;
        }

        /// <summary>
        /// Each payment whose converted informative is an I480_6AB adds its paid and withheld
        /// totals to the month given by PayDate.Month; other payments are skipped. Year and day are
        /// ignored, so payments from different years in the same month share a bucket. Example: a
        /// March payment with 1000 paid to individuals and 100 withheld adds 1000 to
        /// AmountPaidMarch and 100 to TaxWithheldMarch.
        /// </summary>
        public static Models.I4806B1MonthlySummary GetMonthlySummary(System.Collections.Generic.List<Payment> payments) {
            var model = new Models.I4806B1MonthlySummary();
            foreach (var payment in payments) {
                // The pattern match also skips a null result from Convert.
                if (InformativeJsonDocumentConverter<I480_6AB>.Convert(payment) is I480_6AB paymentCast) {
                    // Each line adds zero unless its month matches, so exactly one of the twelve
                    // pairs receives the payment's totals. The helpers run only on that matching
                    // pair.
                    model.AmountPaidJanuary += payment.PayDate.Month == 1 ? GetTotalForAmountPaid(paymentCast.AmountPaid) : 0;
                    model.TaxWithheldJanuary += payment.PayDate.Month == 1 ? GetTotalForTaxWithheld(paymentCast.AmountWithheld) : 0;
                    model.AmountPaidFebruary += payment.PayDate.Month == 2 ? GetTotalForAmountPaid(paymentCast.AmountPaid) : 0;
                    model.TaxWithheldFebruary += payment.PayDate.Month == 2 ? GetTotalForTaxWithheld(paymentCast.AmountWithheld) : 0;
                    model.AmountPaidMarch += payment.PayDate.Month == 3 ? GetTotalForAmountPaid(paymentCast.AmountPaid) : 0;
                    model.TaxWithheldMarch += payment.PayDate.Month == 3 ? GetTotalForTaxWithheld(paymentCast.AmountWithheld) : 0;
                    model.AmountPaidApril += payment.PayDate.Month == 4 ? GetTotalForAmountPaid(paymentCast.AmountPaid) : 0;
                    model.TaxWithheldApril += payment.PayDate.Month == 4 ? GetTotalForTaxWithheld(paymentCast.AmountWithheld) : 0;
                    model.AmountPaidMay += payment.PayDate.Month == 5 ? GetTotalForAmountPaid(paymentCast.AmountPaid) : 0;
                    model.TaxWithheldMay += payment.PayDate.Month == 5 ? GetTotalForTaxWithheld(paymentCast.AmountWithheld) : 0;
                    model.AmountPaidJune += payment.PayDate.Month == 6 ? GetTotalForAmountPaid(paymentCast.AmountPaid) : 0;
                    model.TaxWithheldJune += payment.PayDate.Month == 6 ? GetTotalForTaxWithheld(paymentCast.AmountWithheld) : 0;
                    model.AmountPaidJuly += payment.PayDate.Month == 7 ? GetTotalForAmountPaid(paymentCast.AmountPaid) : 0;
                    model.TaxWithheldJuly += payment.PayDate.Month == 7 ? GetTotalForTaxWithheld(paymentCast.AmountWithheld) : 0;
                    model.AmountPaidAugust += payment.PayDate.Month == 8 ? GetTotalForAmountPaid(paymentCast.AmountPaid) : 0;
                    model.TaxWithheldAugust += payment.PayDate.Month == 8 ? GetTotalForTaxWithheld(paymentCast.AmountWithheld) : 0;
                    model.AmountPaidSeptember += payment.PayDate.Month == 9 ? GetTotalForAmountPaid(paymentCast.AmountPaid) : 0;
                    model.TaxWithheldSeptember += payment.PayDate.Month == 9 ? GetTotalForTaxWithheld(paymentCast.AmountWithheld) : 0;
                    model.AmountPaidOctober += payment.PayDate.Month == 10 ? GetTotalForAmountPaid(paymentCast.AmountPaid) : 0;
                    model.TaxWithheldOctober += payment.PayDate.Month == 10 ? GetTotalForTaxWithheld(paymentCast.AmountWithheld) : 0;
                    model.AmountPaidNovember += payment.PayDate.Month == 11 ? GetTotalForAmountPaid(paymentCast.AmountPaid) : 0;
                    model.TaxWithheldNovember += payment.PayDate.Month == 11 ? GetTotalForTaxWithheld(paymentCast.AmountWithheld) : 0;
                    model.AmountPaidDecember += payment.PayDate.Month == 12 ? GetTotalForAmountPaid(paymentCast.AmountPaid) : 0;
                    model.TaxWithheldDecember += payment.PayDate.Month == 12 ? GetTotalForTaxWithheld(paymentCast.AmountWithheld) : 0;
                }
            }
            return model;
        }

        /// <summary>
        /// Sums twelve AmountPaid fields; Commissions, Rents, DividendsNoWithholding, DebtDischarge
        /// and GrossProceeds do not count. Example: PaymentsIndividual 1000 and Rents 500 give
        /// 1000.
        /// </summary>
        private static decimal GetTotalForAmountPaid(I480_6ABAmountPaid amt) {
            return amt.CompensationPaidSport + amt.DividendsWithhold15 +
                amt.DividendsWithhold10 + amt.DividendsIndustrial + amt.CapitalGainDistributions +
                amt.InterestSection04 + amt.InterestSection05B + amt.DividendsAct142017 + amt.OtherPayments +
                amt.PaymentsJudicial + amt.PaymentsCorporation + amt.PaymentsIndividual;
        }

        /// <summary>
        /// Sums the same eleven withheld fields that Sum accumulates, so the monthly withheld
        /// totals agree with the summed informative.
        /// </summary>
        private static decimal GetTotalForTaxWithheld(I480_6ABAmountWithheld amt) {
            return amt.CompensationPaidSport + amt.DividendsWithhold15 +
                amt.DividendsWithhold10 + amt.DividendsIndustrial +
                amt.InterestSection04 + amt.InterestSection05B + amt.DividendsAct142017 + amt.OtherPayments +
                amt.PaymentsJudicial + amt.PaymentsCorporation + amt.PaymentsIndividual;
        }
    }
}
