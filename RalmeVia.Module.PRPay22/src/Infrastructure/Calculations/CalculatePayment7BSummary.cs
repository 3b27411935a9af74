/*
 * Implements IMonthlySummary for 7B informatives. It makes one pass over the payments and adds
 * each payment's withheld interest and distributions to the tax-withheld column for its PayDate
 * month. Payments whose informative does not convert to I480_7B are skipped, and only tax-withheld
 * months are filled.
 */
using System.Collections.Generic;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay22.Models.I480;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    /// <summary>
    /// An instance class rather than a static one, so it can be used through IMonthlySummary; it
    /// holds no state between calls.
    /// </summary>
    public class CalculatePayment7BSummary : IMonthlySummary
    {
        /// <summary>
        /// payments must not be null. The month comes from PayDate.Month regardless of year, so
        /// each payment adds to exactly one of the twelve columns.
        /// </summary>
        public MonthlySummary GetMonthlySummary(List<Payment> payments)
        {
            var result = new MonthlySummary();

            foreach (var payment in payments)
            {
                // as yields null rather than throwing when the informative is not an I480_7B, so
                // such payments contribute nothing.
                var informative = InformativeJsonDocumentConverter<I480_7B>.Convert(payment) as I480_7B;

                if (informative == null) continue;

                // For example, a May payment with 40 interest withheld and 10 distributions
                // withheld adds 50 to TaxWithheldMay and 0 to every other month.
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
        /// Only these two Amount fields count toward the summary; any other value on the
        /// informative has no effect. Amount must not be null.
        /// </summary>
        private static decimal GetTotalForTaxWithheld(I480_7B informative)
        {
            return informative.Amount.TaxWithheldInterest + informative.Amount.TaxWithheldDistributions;
        }
    }

}
