/*
 * Implements IMonthlySummary for 7C informatives. It makes one pass over the payments and adds
 * each payment's total withholding to the tax-withheld column for its PayDate month. The total
 * combines eleven withholding fields from Amount with the economic-emergency withholding held on
 * Distributions. Payments whose informative does not convert to I480_7C are skipped.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    /// <summary>
    /// An instance class, so it can be used through IMonthlySummary; each call starts from a fresh
    /// MonthlySummary.
    /// </summary>
    public class CalculatePayment7CSummary : IMonthlySummary
    {
        /// <summary>
        /// payments must not be null. The month is taken from PayDate.Month without regard to year,
        /// so a payment lands in exactly one column.
        /// </summary>
        public MonthlySummary GetMonthlySummary(List<Payment> payments)
        {
            var result = new MonthlySummary();

            foreach (var payment in payments)
            {
                // as yields null rather than throwing when the informative is not an I480_7C, so
                // such payments are skipped.
                var informative = InformativeJsonDocumentConverter<I480_7C>.Convert(payment) as I480_7C;

                if (informative == null) continue;

                // For example, a July payment with 100 withheld on annuity or periodic payments
                // and 25 on economic emergency distributions adds 125 to TaxWithheldJuly and 0
                // elsewhere.
                result.TaxWithheldJanuary += payment.PayDate.Month == 1
                                                 ? GetTotalForTaxWithheld(informative)
                                                 : 0;
                result.TaxWithheldFebruary += payment.PayDate.Month == 2
                                                  ? GetTotalForTaxWithheld(informative)
                                                  : 0;
                result.TaxWithheldMarch += payment.PayDate.Month == 3
                                               ? GetTotalForTaxWithheld(informative)
                                               : 0;
                result.TaxWithheldApril += payment.PayDate.Month == 4
                                               ? GetTotalForTaxWithheld(informative)
                                               : 0;
                result.TaxWithheldMay += payment.PayDate.Month == 5
                                             ? GetTotalForTaxWithheld(informative)
                                             : 0;
                result.TaxWithheldJune += payment.PayDate.Month == 6
                                              ? GetTotalForTaxWithheld(informative)
                                              : 0;
                result.TaxWithheldJuly += payment.PayDate.Month == 7
                                              ? GetTotalForTaxWithheld(informative)
                                              : 0;
                result.TaxWithheldAugust += payment.PayDate.Month == 8
                                                ? GetTotalForTaxWithheld(informative)
                                                : 0;
                result.TaxWithheldSeptember += payment.PayDate.Month == 9
                                                   ? GetTotalForTaxWithheld(informative)
                                                   : 0;
                result.TaxWithheldOctober += payment.PayDate.Month == 10
                                                 ? GetTotalForTaxWithheld(informative)
                                                 : 0;
                result.TaxWithheldNovember += payment.PayDate.Month == 11
                                                  ? GetTotalForTaxWithheld(informative)
                                                  : 0;
                result.TaxWithheldDecember += payment.PayDate.Month == 12
                                                  ? GetTotalForTaxWithheld(informative)
                                                  : 0;
            }
            return result;
        }
        /// <summary>
        /// Adds eleven fields from Amount and one from Distributions. A withholding field added to
        /// either object counts only once it is listed here. Both Amount and Distributions must be
        /// non-null, or a NullReferenceException is thrown.
        /// </summary>
        private static decimal GetTotalForTaxWithheld(I480_7C informative)
        {
            return informative.Amount.TaxWithheldAnnuityOrPeriodicPayments +
                   informative.Amount.TaxWithheldLumpSumDistributions20Pct +
                   informative.Amount.TaxWithheldLumpSumDistributions10Pct +
                   informative.Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans +
                   informative.Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct +
                   informative.Amount.TaxWithheldAnnuities +
                   informative.Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA +
                   informative.Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct +
                   informative.Amount.TaxWithheldRolloverRetirementSavingsAccountProgram +
                   informative.Amount.TaxWithheldNonresidentDistributions + informative.Amount.TaxWithheldOtherDistributions +
                   informative.Distributions.TaxWithheldEconomicEmergency;
        }
    }
}
