/*
 * Folds a list of I480_7F payments, in list order, into one new Payment for a company and
 * contractor. Amount lines are summed, and yes/no flags are combined so that any true wins.
 * Descriptive fields keep the first non-null value found.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public static class CalculatePayment7FSummary
    {
        public static Payment Sum(List<Payment> payments, string companyId, string contractorId)
        {
            var result = new Payment
            {
                Informative = new I480_7F(),
                InformativeTypeId = InformativeType.I480_7F,
                ContractorId = contractorId,
                CompanyId = companyId
            };

            // A null or empty list returns the blank seed.
            if (payments == null || payments.Count == 0)
                return result;

            // The seed is the accumulator at every step and is the Payment returned.
            var paymentSum = payments.Aggregate(result, (accumulator, payment) =>
            {
                var accumInformative = (I480_7F)InformativeJsonDocumentConverter<I480_7F>.Convert(accumulator);

                var nextInformative = (I480_7F)InformativeJsonDocumentConverter<I480_7F>.Convert(payment);

                // Sum Amount Paid
                accumInformative.AmountPaid.Line1 += nextInformative.AmountPaid.Line1;
                accumInformative.AmountPaid.Line2 += nextInformative.AmountPaid.Line2;
                accumInformative.AmountPaid.Line3 += nextInformative.AmountPaid.Line3;
                accumInformative.AmountPaid.Line4 += nextInformative.AmountPaid.Line4;
                accumInformative.AmountPaid.Line5 += nextInformative.AmountPaid.Line5;
                accumInformative.AmountPaid.Line6 += nextInformative.AmountPaid.Line6;
                accumInformative.AmountPaid.Line7 += nextInformative.AmountPaid.Line7;
                accumInformative.AmountPaid.Total +=
                    nextInformative.AmountPaid.Line1 +
                    nextInformative.AmountPaid.Line2 +
                    nextInformative.AmountPaid.Line3 +
                    nextInformative.AmountPaid.Line4 +
                    nextInformative.AmountPaid.Line5 +
                    nextInformative.AmountPaid.Line6 +
                    nextInformative.AmountPaid.Line7;

                // OR keeps a flag true once any payment has set it, and a later false never clears
                // it.
                accumInformative.Line1GroupPolicy = accumInformative.Line1GroupPolicy || nextInformative.Line1GroupPolicy;
                accumInformative.Line2GroupPolicy = accumInformative.Line2GroupPolicy || nextInformative.Line2GroupPolicy;
                accumInformative.FinancedPayment = accumInformative.FinancedPayment || nextInformative.FinancedPayment;
                accumInformative.Intermediary = accumInformative.Intermediary || nextInformative.Intermediary;

                // ?? keeps the first non-null value in list order. For example, if the first
                // payment has no SSN and the second has one, the second's SSN is kept and later
                // ones are ignored. The list is not sorted, so which payment supplies these fields
                // depends on the caller's order.
                accumInformative.TypeOfClient = accumInformative.TypeOfClient ?? nextInformative.TypeOfClient;

                accumInformative.ContractorTypeId = accumInformative.ContractorTypeId ?? nextInformative.ContractorTypeId;

                accumInformative.SSN = accumInformative.SSN ?? nextInformative.SSN;

                accumInformative.FirstName = accumInformative.FirstName ?? nextInformative.FirstName;

                accumInformative.MiddleName = accumInformative.MiddleName ?? nextInformative.MiddleName;

                accumInformative.LastName = accumInformative.LastName ?? nextInformative.LastName;

                accumInformative.SecondLastName = accumInformative.SecondLastName ?? nextInformative.SecondLastName;

                accumInformative.CompanyName = accumInformative.CompanyName ?? nextInformative.CompanyName;

                return accumulator;
            });

            // The caller's ids are written onto the folded Payment again before it is returned.
            paymentSum.ContractorId = contractorId;
            paymentSum.CompanyId = companyId;

            return paymentSum;
        }
    }
}
