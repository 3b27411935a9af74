/*
 * Combines the I480_6AB informatives of a list of payments in two ways. Sum folds the list into
 * one Payment whose informative holds the added amounts and ORed flags. GetMonthlySummary puts
 * each payment's paid and withheld totals into one of twelve month slots of an
 * I4806B1MonthlySummary, chosen by PayDate.Month. Both methods read every informative through
 * InformativeJsonDocumentConverter<I480_6AB>.Convert, not through the Informative property
 * directly. The two private total helpers serve only the monthly summary, and they add up fewer
 * fields than Sum does, so a month's figures differ from the AmountPaid and AmountWithheld sums
 * that Sum produces.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;
using RalmeVia.Module.PRPay22.Models.I480;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    using Data.Entities.PaymentTypes;

    /// <summary>
    /// Has no state, so every method depends only on its arguments.
    /// </summary>
    public static class CalculatePayment6ABSummary
    {
        /// <summary>
        /// Payments are combined whatever their own ContractorId or CompanyId; the result takes
        /// both ids from the arguments.
        /// </summary>
        public static Payment Sum(List<Payment> payments, string companyId, string contractorId)
        {
            // Seed of the fold: a new Payment with a new I480_6AB and the 6AB informative type.
            // This code writes only to the seed's converted informative; the input payments are
            // only read.
            Payment cloneablePayment = new Payment()
            {
                Informative = new I480_6AB(),
                InformativeTypeId = InformativeType.I480_6AB,
                ContractorId = contractorId,
                CompanyId = companyId
            };

            // A null or empty list yields the bare seed, so callers get a Payment with the given
            // ids rather than null.
            if (payments == null || payments.Count == 0)
            {
                return cloneablePayment;
            }
            else
            {
                // The lambda always returns the accumulator it was given, so summatory is the seed
                // object itself. Each step only updates the informative the converter returns for
                // that seed.
                Payment summatory = payments.Aggregate(cloneablePayment,
                (accumulator, payment) =>
                {
                    // Both informatives are converted again on every step. The added values reach
                    // the result only through the object the converter returns for the
                    // accumulator.
                    I480_6AB accumulatorInformative = (I480_6AB)InformativeJsonDocumentConverter<I480_6AB>.Convert(accumulator);
                    I480_6AB paymentInformative = (I480_6AB)InformativeJsonDocumentConverter<I480_6AB>.Convert(payment);

                    // Not summed: the last payment in list order sets DividendsPercent, so values
                    // 10 then 15 leave 15.
                    accumulatorInformative.DividendsPercent = paymentInformative.DividendsPercent;
                    // The four flags are ORed, so a flag is true if any payment had it true, and a
                    // later false never clears it.
                    accumulatorInformative.HealthServicesIndividuals = paymentInformative.HealthServicesIndividuals || accumulatorInformative.HealthServicesIndividuals;
                    accumulatorInformative.HealthServicesCorporations = paymentInformative.HealthServicesCorporations || accumulatorInformative.HealthServicesCorporations;
                    accumulatorInformative.PhysiciansIndividualsAct142017 = paymentInformative.PhysiciansIndividualsAct142017 || accumulatorInformative.PhysiciansIndividualsAct142017;
                    accumulatorInformative.PhysiciansCorporationsAct142017 = paymentInformative.PhysiciansCorporationsAct142017 || accumulatorInformative.PhysiciansCorporationsAct142017;

                    // Every AmountPaid field is added, including some the monthly total leaves
                    // out, such as Commissions, Rents and DividendsNoWithholding; for example,
                    // Rents of 50 and 70 give 120.
                    accumulatorInformative.AmountPaid.PaymentsIndividual += paymentInformative.AmountPaid.PaymentsIndividual;
                    accumulatorInformative.AmountPaid.PaymentsCorporation += paymentInformative.AmountPaid.PaymentsCorporation;
                    accumulatorInformative.AmountPaid.PaymentsJudicial += paymentInformative.AmountPaid.PaymentsJudicial;
                    accumulatorInformative.AmountPaid.Commissions += paymentInformative.AmountPaid.Commissions;
                    accumulatorInformative.AmountPaid.Rents += paymentInformative.AmountPaid.Rents;
                    accumulatorInformative.AmountPaid.DividendsNoWithholding += paymentInformative.AmountPaid.DividendsNoWithholding;
                    accumulatorInformative.AmountPaid.DividendsWithhold10 += paymentInformative.AmountPaid.DividendsWithhold10;
                    accumulatorInformative.AmountPaid.DividendsWithhold15 += paymentInformative.AmountPaid.DividendsWithhold15;
                    accumulatorInformative.AmountPaid.DividendsIndustrial += paymentInformative.AmountPaid.DividendsIndustrial;
                    accumulatorInformative.AmountPaid.CapitalGainDistributions += paymentInformative.AmountPaid.CapitalGainDistributions;
                    accumulatorInformative.AmountPaid.InterestSection04 += paymentInformative.AmountPaid.InterestSection04;
                    accumulatorInformative.AmountPaid.InterestSection05B += paymentInformative.AmountPaid.InterestSection05B;
                    accumulatorInformative.AmountPaid.CompensationPaidSport += paymentInformative.AmountPaid.CompensationPaidSport;
                    accumulatorInformative.AmountPaid.DebtDischarge += paymentInformative.AmountPaid.DebtDischarge;
                    accumulatorInformative.AmountPaid.DividendsAct142017 += paymentInformative.AmountPaid.DividendsAct142017;
                    accumulatorInformative.AmountPaid.OtherPayments += paymentInformative.AmountPaid.OtherPayments;
                    accumulatorInformative.AmountPaid.GrossProceeds += paymentInformative.AmountPaid.GrossProceeds;
                    accumulatorInformative.AmountPaid.InsurancePremiumsPaid += paymentInformative.AmountPaid.InsurancePremiumsPaid;
                    accumulatorInformative.AmountPaid.TelecommunicationServicesPaid += paymentInformative.AmountPaid.TelecommunicationServicesPaid;
                    accumulatorInformative.AmountPaid.AdvertisingPaid += paymentInformative.AmountPaid.AdvertisingPaid;
                    accumulatorInformative.AmountPaid.PaymentsInternetCableSatelliteTelevision += paymentInformative.AmountPaid.PaymentsInternetCableSatelliteTelevision;
                    accumulatorInformative.AmountPaid.Royalties += paymentInformative.AmountPaid.Royalties;
                    accumulatorInformative.AmountPaid.ReimbursedExpenses += paymentInformative.AmountPaid.ReimbursedExpenses;
                    accumulatorInformative.AmountPaid.ResponsibilityPaymentHealthProviders += paymentInformative.AmountPaid.ResponsibilityPaymentHealthProviders;

                    // Withheld amounts are added field by field the same way, including
                    // SpecialContributionProfessionalAdvisoryAct482013, which
                    // GetTotalForTaxWithheld does not count.
                    accumulatorInformative.AmountWithheld.PaymentsIndividual += paymentInformative.AmountWithheld.PaymentsIndividual;
                    accumulatorInformative.AmountWithheld.PaymentsCorporation += paymentInformative.AmountWithheld.PaymentsCorporation;
                    accumulatorInformative.AmountWithheld.PaymentsJudicial += paymentInformative.AmountWithheld.PaymentsJudicial;
                    accumulatorInformative.AmountWithheld.DividendsWithhold10 += paymentInformative.AmountWithheld.DividendsWithhold10;
                    accumulatorInformative.AmountWithheld.DividendsWithhold15 += paymentInformative.AmountWithheld.DividendsWithhold15;
                    accumulatorInformative.AmountWithheld.DividendsIndustrial += paymentInformative.AmountWithheld.DividendsIndustrial;
                    accumulatorInformative.AmountWithheld.InterestSection04 += paymentInformative.AmountWithheld.InterestSection04;
                    accumulatorInformative.AmountWithheld.InterestSection05B += paymentInformative.AmountWithheld.InterestSection05B;
                    accumulatorInformative.AmountWithheld.CompensationPaidSport += paymentInformative.AmountWithheld.CompensationPaidSport;
                    accumulatorInformative.AmountWithheld.DividendsAct142017 += paymentInformative.AmountWithheld.DividendsAct142017;
                    accumulatorInformative.AmountWithheld.OtherPayments += paymentInformative.AmountWithheld.OtherPayments;
                    accumulatorInformative.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013 += paymentInformative.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013;

                    return accumulator;
                });
                // Writes the argument ids onto the returned Payment, which is the seed object.
                summatory.ContractorId = contractorId; summatory.CompanyId = companyId;
                return summatory;
            }
        }

        /// <summary>
        /// Each payment adds to exactly one month, chosen by PayDate.Month. The year is not
        /// checked, so payments from different years in the same month land in one slot. The list
        /// must not be null, since foreach reads it directly.
        /// </summary>
        public static I4806B1MonthlySummary GetMonthlySummary(List<Payment> payments, bool allowMoreThan1500InA = false)
        {
            I4806B1MonthlySummary sumatory = new I4806B1MonthlySummary();
            foreach (var payment in payments)
            {
                // The as-cast gives null when the converted informative is not an I480_6AB, and
                // such payments add nothing.
                I480_6AB informative = InformativeJsonDocumentConverter<I480_6AB>.Convert(payment) as I480_6AB;

                if (informative != null)
                {
                    // Only the line pair whose month matches calls the helpers; all other months
                    // add 0.00M. For example, a March payment with PaymentsIndividual paid 100 and
                    // withheld 10 adds 100 to AmountPaidMarch and 10 to TaxWithheldMarch, and
                    // nothing elsewhere.
                    sumatory.AmountPaidJanuary += payment.PayDate.Month == 1 ? GetTotalForAmountPaid(informative, allowMoreThan1500InA) : 0.00M;
                    sumatory.TaxWithheldJanuary += payment.PayDate.Month == 1 ? GetTotalForTaxWithheld(informative) : 0.00M;

                    sumatory.AmountPaidFebruary += payment.PayDate.Month == 2 ? GetTotalForAmountPaid(informative, allowMoreThan1500InA) : 0.00M;
                    sumatory.TaxWithheldFebruary += payment.PayDate.Month == 2 ? GetTotalForTaxWithheld(informative) : 0.00M;

                    sumatory.AmountPaidMarch += payment.PayDate.Month == 3 ? GetTotalForAmountPaid(informative, allowMoreThan1500InA) : 0.00M;
                    sumatory.TaxWithheldMarch += payment.PayDate.Month == 3 ? GetTotalForTaxWithheld(informative) : 0.00M;

                    sumatory.AmountPaidApril += payment.PayDate.Month == 4 ? GetTotalForAmountPaid(informative, allowMoreThan1500InA) : 0.00M;
                    sumatory.TaxWithheldApril += payment.PayDate.Month == 4 ? GetTotalForTaxWithheld(informative) : 0.00M;

                    sumatory.AmountPaidMay += payment.PayDate.Month == 5 ? GetTotalForAmountPaid(informative, allowMoreThan1500InA) : 0.00M;
                    sumatory.TaxWithheldMay += payment.PayDate.Month == 5 ? GetTotalForTaxWithheld(informative) : 0.00M;

                    sumatory.AmountPaidJune += payment.PayDate.Month == 6 ? GetTotalForAmountPaid(informative, allowMoreThan1500InA) : 0.00M;
                    sumatory.TaxWithheldJune += payment.PayDate.Month == 6 ? GetTotalForTaxWithheld(informative) : 0.00M;

                    sumatory.AmountPaidJuly += payment.PayDate.Month == 7 ? GetTotalForAmountPaid(informative, allowMoreThan1500InA) : 0.00M;
                    sumatory.TaxWithheldJuly += payment.PayDate.Month == 7 ? GetTotalForTaxWithheld(informative) : 0.00M;

                    sumatory.AmountPaidAugust += payment.PayDate.Month == 8 ? GetTotalForAmountPaid(informative, allowMoreThan1500InA) : 0.00M;
                    sumatory.TaxWithheldAugust += payment.PayDate.Month == 8 ? GetTotalForTaxWithheld(informative) : 0.00M;

                    sumatory.AmountPaidSeptember += payment.PayDate.Month == 9 ? GetTotalForAmountPaid(informative, allowMoreThan1500InA) : 0.00M;
                    sumatory.TaxWithheldSeptember += payment.PayDate.Month == 9 ? GetTotalForTaxWithheld(informative) : 0.00M;

                    sumatory.AmountPaidOctober += payment.PayDate.Month == 10 ? GetTotalForAmountPaid(informative, allowMoreThan1500InA) : 0.00M;
                    sumatory.TaxWithheldOctober += payment.PayDate.Month == 10 ? GetTotalForTaxWithheld(informative) : 0.00M;

                    sumatory.AmountPaidNovember += payment.PayDate.Month == 11 ? GetTotalForAmountPaid(informative, allowMoreThan1500InA) : 0.00M;
                    sumatory.TaxWithheldNovember += payment.PayDate.Month == 11 ? GetTotalForTaxWithheld(informative) : 0.00M;

                    sumatory.AmountPaidDecember += payment.PayDate.Month == 12 ? GetTotalForAmountPaid(informative, allowMoreThan1500InA) : 0.00M;
                    sumatory.TaxWithheldDecember += payment.PayDate.Month == 12 ? GetTotalForTaxWithheld(informative) : 0.00M;
                }
            }
            return sumatory;
        }

        /// <summary>
        /// Adds eleven AmountPaid fields. Of the fields Sum adds, it leaves out Commissions, Rents,
        /// DividendsNoWithholding, CapitalGainDistributions, DebtDischarge, GrossProceeds,
        /// InsurancePremiumsPaid, TelecommunicationServicesPaid, AdvertisingPaid,
        /// PaymentsInternetCableSatelliteTelevision, Royalties, ReimbursedExpenses and
        /// ResponsibilityPaymentHealthProviders. For example, PaymentsIndividual 100 plus Rents 50
        /// yields 100.
        /// </summary>
        private static decimal GetTotalForAmountPaid(I480_6AB informative, bool allowMoreThan1500InA)
        {
            I480_6ABAmountPaid amountPaid = informative.AmountPaid;
            return amountPaid.PaymentsIndividual +
                    amountPaid.PaymentsCorporation +
                    amountPaid.PaymentsJudicial +
                    amountPaid.DividendsWithhold15 +
                    amountPaid.DividendsWithhold10 +
                    amountPaid.CompensationPaidSport +
                    amountPaid.InterestSection04 +
                    amountPaid.InterestSection05B +
                    amountPaid.DividendsIndustrial +
                    amountPaid.DividendsAct142017 +
                    amountPaid.OtherPayments;
        }

        /// <summary>
        /// Adds eleven AmountWithheld fields: all that Sum adds except
        /// SpecialContributionProfessionalAdvisoryAct482013. For example, PaymentsJudicial 30 with
        /// that contribution at 5 yields 30.
        /// </summary>
        private static decimal GetTotalForTaxWithheld(I480_6AB informative)
        {
            I480_6ABAmountWithheld amountWithheld = informative.AmountWithheld;
            return amountWithheld.CompensationPaidSport +
                    amountWithheld.DividendsWithhold15 +
                    amountWithheld.DividendsWithhold10 +
                    amountWithheld.DividendsIndustrial +
                    amountWithheld.InterestSection04 +
                    amountWithheld.InterestSection05B +
                    amountWithheld.DividendsAct142017 +
                    amountWithheld.OtherPayments +
                    amountWithheld.PaymentsJudicial +
                    amountWithheld.PaymentsCorporation +
                    amountWithheld.PaymentsIndividual;
        }
    }
}
