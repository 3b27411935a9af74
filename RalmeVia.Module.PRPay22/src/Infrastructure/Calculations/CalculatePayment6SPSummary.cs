/*
 * Folds a contractor's payments into one Payment whose I480_6SP informative holds the summed paid
 * and withheld service categories, totals rebuilt from those categories, and flags that are true
 * if any input sets them. Unlike the 6B summary, it does not order by PayDate, because every
 * combined field is a sum or an OR and no value depends on which payment comes last. Null or empty
 * input returns a zeroed seed carrying the given ids.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public static class CalculatePayment6SPSummary
    {
        /// <summary>
        /// The returned Payment is the seed built below. The sums reach it through the informative
        /// object that Convert returns for the accumulator, which each step modifies.
        /// </summary>
        public static Payment Sum(List<Payment> payments, string companyId, string contractorId)
        {
            var emptyPayment = new Payment
                                  {
                                      Informative = new I480_6SP(),
                                      InformativeTypeId = InformativeType.I480_6SP,
                                      ContractorId = contractorId,
                                      CompanyId = companyId
                                  };

            // Returns early so that Aggregate never runs on null; the caller still gets a typed,
            // zeroed 6SP Payment.
            if (payments == null || payments.Count == 0) return emptyPayment;

            var result = payments.Aggregate(emptyPayment, (accumulator, payment) =>
                {
                    // Direct casts throw InvalidCastException when a payment's informative does
                    // not convert to I480_6SP, which aborts the whole sum.
                    var accumulatorPayment = (I480_6SP) InformativeJsonDocumentConverter<I480_6SP>.Convert(accumulator);
                    var item = (I480_6SP) InformativeJsonDocumentConverter<I480_6SP>.Convert(payment);

                    // Six paid categories are accumulated here; all six also feed the paid Total
                    // below.
                    accumulatorPayment.AmountPaid.PaymentsServicesIndividualsNotWithholding +=
                        item.AmountPaid.PaymentsServicesIndividualsNotWithholding;
                    accumulatorPayment.AmountPaid.PaymentsServicesCorporationsPartnerships +=
                        item.AmountPaid.PaymentsServicesCorporationsPartnerships;
                    accumulatorPayment.AmountPaid.PaymentsServicesIndividualsWithholding +=
                        item.AmountPaid.PaymentsServicesIndividualsWithholding;
                    accumulatorPayment.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding +=
                        item.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding;
                    accumulatorPayment.AmountPaid.ReimbursedExpenses += item.AmountPaid.ReimbursedExpenses;
                    accumulatorPayment.AmountPaid.ResponsibilityPaymentHealthProviders +=
                        item.AmountPaid.ResponsibilityPaymentHealthProviders;
                    // Only three categories exist on the withheld side.
                    // SpecialContributionProfessionalAdvisoryAct482013 has no paid counterpart.
                    accumulatorPayment.AmountWithheld.PaymentsServicesIndividualsWithholding +=
                        item.AmountWithheld.PaymentsServicesIndividualsWithholding;
                    accumulatorPayment.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding +=
                        item.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding;
                    accumulatorPayment.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013 +=
                        item.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013;

                    // Paid Total grows by the item's six categories, and the item's stored Total
                    // is ignored. For example, ReimbursedExpenses 30 plus
                    // PaymentsServicesIndividualsWithholding 70 adds 100.
                    accumulatorPayment.AmountPaid.Total += item.AmountPaid.PaymentsServicesIndividualsNotWithholding +
                                                           item.AmountPaid.PaymentsServicesCorporationsPartnerships +
                                                           item.AmountPaid.PaymentsServicesIndividualsWithholding +
                                                           item.AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding +
                                                           item.AmountPaid.ReimbursedExpenses +
                                                           item.AmountPaid.ResponsibilityPaymentHealthProviders;
                    // Withheld Total includes the special contribution, so it can exceed the sum
                    // of the two withheld service categories.
                    accumulatorPayment.AmountWithheld.Total += item.AmountWithheld.PaymentsServicesIndividualsWithholding +
                                                               item.AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding +
                                                               item.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013;

                    // Each flag is a sticky OR: it becomes true once any payment has it set and
                    // never returns to false.
                    accumulatorPayment.HealthServices = accumulatorPayment.HealthServices || item.HealthServices;
                    accumulatorPayment.PhysiciansAct142017 = accumulatorPayment.PhysiciansAct142017 ||
                        item.PhysiciansAct142017;
                    accumulatorPayment.SwornStatementProvider = accumulatorPayment.SwornStatementProvider ||
                        item.SwornStatementProvider;
                    accumulatorPayment.OutsourcedServices = accumulatorPayment.OutsourcedServices ||
                        item.OutsourcedServices;
                    accumulatorPayment.HealthProfessionalsLett201 = accumulatorPayment.HealthProfessionalsLett201 ||
                        item.HealthProfessionalsLett201;

                    return accumulator;
                });
            result.ContractorId = contractorId;
            result.CompanyId = companyId;
            return result;
        }
    }
}
