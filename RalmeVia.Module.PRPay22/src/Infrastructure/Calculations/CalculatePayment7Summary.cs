/*
 * Turns I480_7 payments into per-month withholding totals and computes the distributions total of
 * a single payment. GetMonthlySummary, the IMonthlySummary member, converts each payment's
 * informative and adds its six-part withholding total into the month slot for its PayDate.
 * GetDistributionsTotal is static and works on one Payment at a time.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay22.Models.I480;
using System;
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculatePayment7Summary: IMonthlySummary
    {
        /// <summary>
        /// payments must not be null; an empty list returns a summary with no additions. A payment
        /// whose informative is not an I480_7 is skipped by the as cast.
        /// </summary>
        public MonthlySummary GetMonthlySummary(List<Payment> payments)
        {
            var monthlySummary = new MonthlySummary();

            foreach (var payment in payments)
            {
                var informative = InformativeJsonDocumentConverter<I480_7>.Convert(payment) as I480_7;
                if (informative != null)
                {
                    // Only the matching month receives the payment's total, and the others add 0.
                    // The year of PayDate is not checked, so same-month payments from different
                    // years are combined.
                    monthlySummary.TaxWithheldJanuary += payment.PayDate.Month == 1 ? GetTotalForTaxWithheld(informative) : 0;

                    monthlySummary.TaxWithheldFebruary += payment.PayDate.Month == 2 ? GetTotalForTaxWithheld(informative) : 0;

                    monthlySummary.TaxWithheldMarch += payment.PayDate.Month == 3 ? GetTotalForTaxWithheld(informative) : 0;

                    monthlySummary.TaxWithheldApril += payment.PayDate.Month == 4 ? GetTotalForTaxWithheld(informative) : 0;

                    monthlySummary.TaxWithheldMay += payment.PayDate.Month == 5 ? GetTotalForTaxWithheld(informative) : 0;

                    monthlySummary.TaxWithheldJune += payment.PayDate.Month == 6 ? GetTotalForTaxWithheld(informative) : 0;

                    monthlySummary.TaxWithheldJuly += payment.PayDate.Month == 7 ? GetTotalForTaxWithheld(informative) : 0;

                    monthlySummary.TaxWithheldAugust += payment.PayDate.Month == 8 ? GetTotalForTaxWithheld(informative) : 0;

                    monthlySummary.TaxWithheldSeptember += payment.PayDate.Month == 9 ? GetTotalForTaxWithheld(informative) : 0;

                    monthlySummary.TaxWithheldOctober += payment.PayDate.Month == 10 ? GetTotalForTaxWithheld(informative) : 0;

                    monthlySummary.TaxWithheldNovember += payment.PayDate.Month == 11 ? GetTotalForTaxWithheld(informative) : 0;

                    monthlySummary.TaxWithheldDecember += payment.PayDate.Month == 12 ? GetTotalForTaxWithheld(informative) : 0;
                }
            }

            return monthlySummary;
        }

        /// <summary>
        /// Returns 0 when the payment's informative is not an I480_7.
        /// </summary>
        public static Decimal GetDistributionsTotal(Payment payment)
        {
            var informative = InformativeJsonDocumentConverter<I480_7>.Convert(payment) as I480_7;

            if (informative != null)
            {
                // The assignment writes the computed sum into Distributions.Total on the converted
                // informative and returns that value. The two Subtotal members are read as stored
                // and are not recomputed here. Example: Contributions 100, ExemptInterest 20 and
                // GovernmentPensioners.Subtotal 30, with all else zero, give 150.
                return informative.Distributions.Total =
                    informative.Distributions.Contributions +
                    informative.Distributions.VoluntaryContributions +
                    informative.Distributions.ExemptInterest +
                    informative.Distributions.InterestFinancialInstitution +
                    informative.Distributions.IncomeWithinPR +
                    informative.Distributions.OtherIncome +
                    informative.Distributions.GovernmentPensioners.Subtotal +
                    informative.Distributions.Prepaid10PctSection1081_06 +
                    informative.Distributions.Prepaid5PctSection1081_06 +
                    informative.Distributions.Prepaid8PctSection1023_23 +
                    informative.Distributions.EconomicEmergency.Subtotal;
            }

            return 0;
        }

        /// <summary>
        /// Gives the withholding total used for each month: five withheld amounts plus
        /// PenaltyWithheld.
        /// </summary>
        private static decimal GetTotalForTaxWithheld(I480_7 informative)
            => informative.Amount.TaxWithheldFromInterest +
                informative.Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico +
                informative.Amount.TaxWithheldIncomeFromGovernmentPensioners +
                informative.Amount.TaxWithheldEconomicEmergency +
                informative.Amount.TaxWithheldSourceNonResidents +
                informative.Amount.PenaltyWithheld;
    }
}
