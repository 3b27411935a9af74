/*
 * Folds payments into one summary Payment with an I480_7G informative. Line4 to Line6 and their
 * total are added up, and Line1 and Line3 become true if any payment has them set. Line2,
 * Line2Other and Line7 take the first non-null value in list order. A null or empty list gives an
 * empty summary.
 */
namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    using System.Collections.Generic;
    using System.Linq;
    using Data.Entities;
    using Data.Entities.PaymentTypes;
    using Data.Enums;
    using Mappings.Resolvers.Payment;

    public static class CalculatePayment7GSummary
    {
        public static Payment Sum(List<Payment> payments, string companyId, string contractorId)
        {
            var summary = new Payment
            {
                Informative = new I480_7G(),
                InformativeTypeId = InformativeType.I480_7G,
                ContractorId = contractorId,
                CompanyId = companyId
            };

            if (payments == null || payments.Count == 0)
            {
                return summary;
            }

            // The seed summary is returned at every step, so all payments accumulate on it.
            var summaryResult = payments.Aggregate(summary,
                (accumulator, payment) =>
                {
                    var sumInformative = (I480_7G)InformativeJsonDocumentConverter<I480_7G>.Convert(accumulator);
                    var paymentInformative = (I480_7G)InformativeJsonDocumentConverter<I480_7G>.Convert(payment);

                    sumInformative.AmountPaid.Line4 += paymentInformative.AmountPaid.Line4;
                    sumInformative.AmountPaid.Line5 += paymentInformative.AmountPaid.Line5;
                    sumInformative.AmountPaid.Line6 += paymentInformative.AmountPaid.Line6;
                    // Total grows only by each payment's Line4 to Line6; the payment's own Total
                    // is not read.
                    sumInformative.AmountPaid.Total += (paymentInformative.AmountPaid.Line4 +
                                                        paymentInformative.AmountPaid.Line5 +
                                                        paymentInformative.AmountPaid.Line6);
                    // The OR keeps a flag true once any payment sets it. The ?? lines keep the
                    // first non-null value met, so later payments cannot replace it.
                    sumInformative.Line1 = sumInformative.Line1 || paymentInformative.Line1;
                    sumInformative.Line2 = sumInformative.Line2 ?? paymentInformative.Line2;
                    sumInformative.Line2Other = sumInformative.Line2Other ?? paymentInformative.Line2Other;
                    sumInformative.Line3 = sumInformative.Line3 || paymentInformative.Line3;
                    sumInformative.Line7 = sumInformative.Line7 ?? paymentInformative.Line7;

                    return accumulator;
                });

            summaryResult.ContractorId = contractorId;
            summaryResult.CompanyId = companyId;

            return summaryResult;
        }
    }
}
