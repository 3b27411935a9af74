/*
 * Folds a list of I480_7E payments into one new Payment for a company and contractor. Each of the
 * six AmountPaid lines is added, and Total grows by the sum of the incoming lines. Payments are
 * taken in list order, and nothing here depends on that order.
 */
using System.Collections.Generic;
using System.Linq;

using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public static class CalculatePayment7ESummary
    {
        public static Payment Sum(List<Payment> payments, string companyId, string contractorId)
        {
            var result =  new Payment
            {
                Informative = new I480_7E(),
                InformativeTypeId = InformativeType.I480_7E,
                ContractorId = contractorId,
                CompanyId = companyId
            };

            // A null or empty list returns the blank seed.
            if (payments == null || payments.Count == 0)
                return result;

            // Each step returns the same accumulator, so the seed is the Payment that is returned.
            var paymentSum =  payments.Aggregate(result, (accumulator, payment) =>
            {
                var accumInformative = (I480_7E)InformativeJsonDocumentConverter<I480_7E>.Convert(accumulator);

                var nextInformative = (I480_7E)InformativeJsonDocumentConverter<I480_7E>.Convert(payment);

                accumInformative.AmountPaid.Line1 += nextInformative.AmountPaid.Line1;
                accumInformative.AmountPaid.Line2 += nextInformative.AmountPaid.Line2;
                accumInformative.AmountPaid.Line3 += nextInformative.AmountPaid.Line3;
                accumInformative.AmountPaid.Line4 += nextInformative.AmountPaid.Line4;
                accumInformative.AmountPaid.Line5 += nextInformative.AmountPaid.Line5;
                accumInformative.AmountPaid.Line6 += nextInformative.AmountPaid.Line6;
                accumInformative.AmountPaid.Total +=
                    nextInformative.AmountPaid.Line1 +
                    nextInformative.AmountPaid.Line2 +
                    nextInformative.AmountPaid.Line3 +
                    nextInformative.AmountPaid.Line4 +
                    nextInformative.AmountPaid.Line5 +
                    nextInformative.AmountPaid.Line6;

                return accumulator;
            });

            paymentSum.ContractorId = contractorId;
            paymentSum.CompanyId = companyId;

            return paymentSum;
        }
    }
}
