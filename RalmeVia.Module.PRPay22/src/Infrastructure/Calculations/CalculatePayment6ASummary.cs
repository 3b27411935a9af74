/*
 * Folds a list of payments into one summary Payment whose I480_6A informative holds the sum of
 * each amount-paid category plus an overall total. Each step reads both the summary and the
 * payment through InformativeJsonDocumentConverter. It adds the payment's thirteen categories onto
 * the summary's and passes the same summary Payment to the next step. A null or empty list gives
 * an empty summary carrying the given company and contractor ids.
 */
namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    using System.Collections.Generic;
    using System.Linq;
    using Data.Entities;
    using Data.Entities.PaymentTypes;
    using Data.Enums;
    using Mappings.Resolvers.Payment;

    public static class CalculatePayment6ASummary
    {
        public static Payment Sum(List<Payment> payments, string companyId, string contractorId)
        {
            var summary = new Payment
            {
                Informative = new I480_6A(),
                InformativeTypeId = InformativeType.I480_6A,
                ContractorId = contractorId,
                CompanyId = companyId
            };

            if (payments == null || payments.Count == 0)
            {
                return summary;
            }

            // The seed is the summary created above, and each step returns that accumulator rather
            // than a new Payment. All additions therefore go to the summary's informative as
            // returned by the converter.
            var summaryResult = payments.Aggregate(summary,
                (accumulator, payment) =>
                {
                    // The accumulator is converted as well as the payment, so both sides are
                    // I480_6A before any field is added.
                    var sumInformative = (I480_6A)InformativeJsonDocumentConverter<I480_6A>.Convert(accumulator);
                    var paymentInformative = (I480_6A)InformativeJsonDocumentConverter<I480_6A>.Convert(payment);

                    sumInformative.AmountPaid.Rents += paymentInformative.AmountPaid.Rents;
                    sumInformative.AmountPaid.InterestSection04 += paymentInformative.AmountPaid.InterestSection04;
                    sumInformative.AmountPaid.InterestSection05B += paymentInformative.AmountPaid.InterestSection05B;
                    sumInformative.AmountPaid.OtherInterests += paymentInformative.AmountPaid.OtherInterests;
                    sumInformative.AmountPaid.DividendsNoWithholding += paymentInformative.AmountPaid.DividendsNoWithholding;
                    sumInformative.AmountPaid.CapitalGainDistributions += paymentInformative.AmountPaid.CapitalGainDistributions;
                    sumInformative.AmountPaid.DebtDischarge += paymentInformative.AmountPaid.DebtDischarge;
                    sumInformative.AmountPaid.Royalties += paymentInformative.AmountPaid.Royalties;
                    sumInformative.AmountPaid.PaymentsVirtualTechnologyToolsOtherSubscriptions += paymentInformative.AmountPaid.PaymentsVirtualTechnologyToolsOtherSubscriptions;
                    sumInformative.AmountPaid.ProfessionalAssociationsFees += paymentInformative.AmountPaid.ProfessionalAssociationsFees;
                    sumInformative.AmountPaid.HomeownersAssociationsFeesPaid += paymentInformative.AmountPaid.HomeownersAssociationsFeesPaid;
                    sumInformative.AmountPaid.OtherPayments += paymentInformative.AmountPaid.OtherPayments;
                    sumInformative.AmountPaid.GrossProceeds += paymentInformative.AmountPaid.GrossProceeds;
                    // Total grows by the payment's own category sum instead of being recomputed
                    // from the running fields, and any Total stored on the payment is not read.
                    // Example: a payment with Rents 100 and Royalties 50 adds 150.
                    sumInformative.AmountPaid.Total +=
                                    (paymentInformative.AmountPaid.Rents +
                                    paymentInformative.AmountPaid.InterestSection04 +
                                    paymentInformative.AmountPaid.InterestSection05B +
                                    paymentInformative.AmountPaid.OtherInterests +
                                    paymentInformative.AmountPaid.DividendsNoWithholding +
                                    paymentInformative.AmountPaid.CapitalGainDistributions +
                                    paymentInformative.AmountPaid.DebtDischarge +
                                    paymentInformative.AmountPaid.Royalties +
                                    paymentInformative.AmountPaid.PaymentsVirtualTechnologyToolsOtherSubscriptions +
                                    paymentInformative.AmountPaid.ProfessionalAssociationsFees +
                                    paymentInformative.AmountPaid.HomeownersAssociationsFeesPaid +
                                    paymentInformative.AmountPaid.OtherPayments +
                                    paymentInformative.AmountPaid.GrossProceeds);

                    return accumulator;
                });

            // Ids are set again after aggregation, on the object that was seeded with them.
            summaryResult.ContractorId = contractorId;
            summaryResult.CompanyId = companyId;

            return summaryResult;
        }
    }
}
