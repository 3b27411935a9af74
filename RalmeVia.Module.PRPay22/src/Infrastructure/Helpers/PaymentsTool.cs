/*
 * Splits each stored combined 480.6A/B payment into separate 480.6A, 480.6B, 480.6SP and 480.7E
 * payments for the same company, contractor, business unit and pay date. GenerateNewPaymentEntity
 * loads every payment of the company once into shared static state. For each input it then builds
 * the four informatives from that input's amounts, consulting PaymentExist so that a type already
 * stored for that contractor and pay date is not built again. Interest and other payments go to
 * 480.6A when nothing was withheld on them and to 480.6B when something was. Only new payments
 * with a paid total above zero are returned; the inputs are not part of the result and nothing is
 * saved here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Mappings.Resolvers.Payment;
using simplyCQRS;

namespace RalmeVia.Module.PRPay22.Infrastructure.Helpers
{
    /// <summary>
    /// Has only static members; the private PaymentExist depends on the payment list that
    /// GenerateNewPaymentEntity loads first.
    /// </summary>
    internal class PaymentsTool
    {
        /// <summary>
        /// The result list and the company's stored payments, shared between
        /// GenerateNewPaymentEntity and PaymentExist; both are replaced at the start of every call,
        /// so nothing from an earlier call carries over.
        /// </summary>
        private static List<Payment> _convertedPayments;
        private static List<Payment> _allCompanyPayments;
        /// <summary>
        /// Each of these holds only the payment built in the latest iteration for its type; it is
        /// overwritten for every input and read right after being built.
        /// </summary>
        private static Payment _payment4806A;
        private static Payment _payment4806B;
        private static Payment _payment4806Sp;
        private static Payment _payment4807E;

        /// <summary>
        /// Expects a non-empty list, since the company of the first element is used to load
        /// existing payments for every element, so all inputs are compared against that one
        /// company's data. The result follows input order, with at most four payments per input in
        /// the order 480.6A, 480.6B, 480.6SP, 480.7E.
        /// </summary>
        public static List<Payment> GenerateNewPaymentEntity(List<Payment> payments480Ab)
        {
            _convertedPayments = new List<Payment>();
            // Loads all informative types for the company once, so the duplicate checks below
            // compare only against stored data. Payments added to the result during this call are
            // not checked, so two inputs with the same contractor and pay date each yield their
            // own set.
            _allCompanyPayments = Bus.Query<List<Payment>>(new PaymentsFromCompanyIdQuery { CompanyId = payments480Ab[0].CompanyId, InformativeTypeId = InformativeType.All });

            foreach (var payment in payments480Ab)
            {
                // Every block below reads its amounts and flags from this combined 480.6A/B
                // document.
                var informative = InformativeJsonDocumentConverter<I480_6AB>.Convert(payment) as I480_6AB;
                
                //Generates 480_6A Informative
                if (!PaymentExist(payment, InformativeType.I480_6A))
                {
                    // Interest under sections 04 and 05B, and other payments, land here only when
                    // their withheld amount is zero. Example: Rents 100, InterestSection04 paid 50
                    // with 0 withheld, and OtherPayments 30 with 5 withheld gives Rents 100,
                    // InterestSection04 50 and OtherPayments 0. The Total then adds these to the
                    // remaining paid amounts, Commissions included.
                    _payment4806A = new Payment
                    {
                        CompanyId = payment.CompanyId,
                        ContractorId = payment.ContractorId,
                        BusinessUnit = payment.BusinessUnit,
                        PayDate = payment.PayDate,
                        InformativeTypeId = InformativeType.I480_6A,
                        Informative = new I480_6A
                        {
                            AmountPaid = new I480_6A_AmountPaid
                            {
                                Rents = informative.AmountPaid.Rents,
                                InterestSection04 = informative.AmountWithheld.InterestSection04 == 0 ? informative.AmountPaid.InterestSection04 : 0,
                                InterestSection05B = informative.AmountWithheld.InterestSection05B == 0 ? informative.AmountPaid.InterestSection05B : 0,
                                DividendsNoWithholding = informative.AmountPaid.DividendsNoWithholding,
                                CapitalGainDistributions = informative.AmountPaid.CapitalGainDistributions,
                                DebtDischarge = informative.AmountPaid.DebtDischarge,
                                Royalties = informative.AmountPaid.Royalties,
								OtherPayments = informative.AmountWithheld.OtherPayments == 0 ? informative.AmountPaid.OtherPayments : 0,
                                GrossProceeds = informative.AmountPaid.GrossProceeds,
                                Total = informative.AmountPaid.Commissions +
                                        informative.AmountPaid.Rents + 
                                        (informative.AmountWithheld.InterestSection04 == 0 ? informative.AmountPaid.InterestSection04 : 0) +
                                        (informative.AmountWithheld.InterestSection05B == 0 ? informative.AmountPaid.InterestSection05B : 0) + 
                                        informative.AmountPaid.DividendsNoWithholding + 
                                        informative.AmountPaid.CapitalGainDistributions +
                                        informative.AmountPaid.DebtDischarge +
                                        informative.AmountPaid.Royalties +
										(informative.AmountWithheld.OtherPayments == 0 ? informative.AmountPaid.OtherPayments : 0) +
										informative.AmountPaid.GrossProceeds
                            }
                        }
                    };
                    // Requires a paid total above zero, so an input with no 480.6A amounts adds no
                    // 480.6A record.
                    if ((_payment4806A.Informative as I480_6A).AmountPaid.Total > 0)
						_convertedPayments.Add(_payment4806A);
                }

                //Generates 480_6B Informative
                if (!PaymentExist(payment, InformativeType.I480_6B))
                {
                    // Takes the interest and other-payment lines only when their withheld amount
                    // is positive, which complements the 480.6A split, while AmountWithheld copies
                    // every withheld amount as is. DividendsWithhold10 fills both
                    // DividendsSubjectPreferentialRateSpecialAct fields. Continuing the example
                    // above, OtherPayments paid 30 with 5 withheld appears here as 30 paid and 5
                    // withheld.
                    _payment4806B = new Payment
                    {
                        CompanyId = payment.CompanyId,
                        ContractorId = payment.ContractorId,
                        BusinessUnit = payment.BusinessUnit,
                        PayDate = payment.PayDate,
                        InformativeTypeId = InformativeType.I480_6B,
                        Informative = new I480_6B
                        {
							DividendsPercent = informative.DividendsPercent,
                            AmountPaid = new I480_6BAmountPaid
                            {
                                PaymentsJudicial = informative.AmountPaid.PaymentsJudicial,
                                DividendsWithhold15 = informative.AmountPaid.DividendsWithhold15,
                                DividendsSubjectPreferentialRateSpecialAct = informative.AmountPaid.DividendsWithhold10,
                                DividendsIndustrial = informative.AmountPaid.DividendsIndustrial,
                                CompensationPaidSport = informative.AmountPaid.CompensationPaidSport,
                                DividendsAct142017 = informative.AmountPaid.DividendsAct142017,
                                InterestSection04 = informative.AmountWithheld.InterestSection04 > 0 ? informative.AmountPaid.InterestSection04 : 0m,
                                InterestSection05B = informative.AmountWithheld.InterestSection05B > 0 ? informative.AmountPaid.InterestSection05B : 0m,
								OtherPayments = informative.AmountWithheld.OtherPayments > 0 ? informative.AmountPaid.OtherPayments : 0m,
                                Total = informative.AmountPaid.PaymentsJudicial +
                                        informative.AmountPaid.DividendsWithhold15 +
                                        informative.AmountPaid.DividendsWithhold10 +
                                        informative.AmountPaid.DividendsIndustrial +
                                        informative.AmountPaid.CompensationPaidSport +
                                        informative.AmountPaid.DividendsAct142017 +
                                        (informative.AmountWithheld.InterestSection04 > 0 ? informative.AmountPaid.InterestSection04 : 0m) +
                                        (informative.AmountWithheld.InterestSection05B > 0 ? informative.AmountPaid.InterestSection05B : 0m) +
										(informative.AmountWithheld.OtherPayments > 0 ? informative.AmountPaid.OtherPayments : 0m)
                            },
                            AmountWithheld = new I480_6BAmountWithheld
                            {
                                PaymentsJudicial = informative.AmountWithheld.PaymentsJudicial,
                                DividendsWithhold15 = informative.AmountWithheld.DividendsWithhold15,
                                DividendsSubjectPreferentialRateSpecialAct = informative.AmountWithheld.DividendsWithhold10,
                                DividendsIndustrial = informative.AmountWithheld.DividendsIndustrial,
                                InterestSection04 = informative.AmountWithheld.InterestSection04,
                                InterestSection05B = informative.AmountWithheld.InterestSection05B,
                                CompensationPaidSport = informative.AmountWithheld.CompensationPaidSport,
                                DividendsAct142017 = informative.AmountWithheld.DividendsAct142017,
								OtherPayments = informative.AmountWithheld.OtherPayments,
								Total = informative.AmountWithheld.PaymentsJudicial +
                                        informative.AmountWithheld.DividendsWithhold15 +
                                        informative.AmountWithheld.DividendsWithhold10 +
                                        informative.AmountWithheld.DividendsIndustrial +
                                        informative.AmountWithheld.InterestSection04 +
                                        informative.AmountWithheld.InterestSection05B +
                                        informative.AmountWithheld.CompensationPaidSport +
                                        informative.AmountWithheld.DividendsAct142017 +
                                        informative.AmountWithheld.OtherPayments
                            }
                        }
                    };
                    // Inclusion depends on the paid total only, so a record with withheld amounts
                    // but a zero paid total is not returned.
                    if ((_payment4806B.Informative as I480_6B).AmountPaid.Total > 0)
						_convertedPayments.Add(_payment4806B);
                }

                //Generates 480_6SP Informative
                if (!PaymentExist(payment, InformativeType.I480_6SP))
                {
                    // Individual and corporation service payments each go to the not-withholding
                    // column when their withheld amount is zero and to the withholding column when
                    // it is positive. Example: PaymentsIndividual paid 1000 with 100 withheld puts
                    // 1000 in PaymentsServicesIndividualsWithholding and 0 in the not-withholding
                    // column. HealthServices and PhysiciansAct142017 are set when either the
                    // individual or the corporation flag of the source is set.
                    _payment4806Sp = new Payment
                    {
                        CompanyId = payment.CompanyId,
                        ContractorId = payment.ContractorId,
                        BusinessUnit = payment.BusinessUnit,
                        PayDate = payment.PayDate,
                        InformativeTypeId = InformativeType.I480_6SP,
                        Informative = new I480_6SP
                        {
                            HealthServices = informative.HealthServicesIndividuals || informative.HealthServicesCorporations,
                            PhysiciansAct142017 = informative.PhysiciansIndividualsAct142017 || informative.PhysiciansCorporationsAct142017,
                            AmountPaid = new I480_6SPAmountPaid
                            {
                                PaymentsServicesIndividualsNotWithholding = informative.AmountWithheld.PaymentsIndividual == 0 ? informative.AmountPaid.PaymentsIndividual : 0,
                                PaymentsServicesIndividualsWithholding = informative.AmountWithheld.PaymentsIndividual > 0 ? informative.AmountPaid.PaymentsIndividual : 0,
                                PaymentsServicesCorporationsPartnerships = informative.AmountWithheld.PaymentsCorporation == 0 ? informative.AmountPaid.PaymentsCorporation : 0,
                                PaymentsServicesCorporationsPartnershipsWithholding = informative.AmountWithheld.PaymentsCorporation > 0 ? informative.AmountPaid.PaymentsCorporation : 0,
                                ReimbursedExpenses = informative.AmountPaid.ReimbursedExpenses,
                                ResponsibilityPaymentHealthProviders = informative.AmountPaid.ResponsibilityPaymentHealthProviders,
                                Total = (informative.AmountWithheld.PaymentsIndividual == 0 ? informative.AmountPaid.PaymentsIndividual : 0) +
                                        (informative.AmountWithheld.PaymentsIndividual > 0 ? informative.AmountPaid.PaymentsIndividual : 0) +
                                        (informative.AmountWithheld.PaymentsCorporation == 0 ? informative.AmountPaid.PaymentsCorporation : 0) +
                                        (informative.AmountWithheld.PaymentsCorporation > 0 ? informative.AmountPaid.PaymentsCorporation : 0) +
                                        informative.AmountPaid.ReimbursedExpenses +
                                        informative.AmountPaid.ResponsibilityPaymentHealthProviders
                            },
                            AmountWithheld = new I480_6SPAmountWithheld
                            {
                                PaymentsServicesIndividualsWithholding = informative.AmountWithheld.PaymentsIndividual,
                                PaymentsServicesCorporationsPartnershipsWithholding = informative.AmountWithheld.PaymentsCorporation,
                                SpecialContributionProfessionalAdvisoryAct482013 = informative.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013,
                                Total = informative.AmountWithheld.PaymentsIndividual +
                                        informative.AmountWithheld.PaymentsCorporation +
                                        informative.AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013
                            }
                        }
                    };
                    // Same rule as the other types: only a positive paid total puts the 480.6SP
                    // payment in the result.
                    if ((_payment4806Sp.Informative as I480_6SP).AmountPaid.Total > 0)
						_convertedPayments.Add(_payment4806Sp);
                }

                //Generates 480_7E Info
                if (!PaymentExist(payment, InformativeType.I480_7E))
                {
                    // Maps four paid amounts to Line1, Line3, Line4 and Line5, leaving Line2 at
                    // its default; Total is the sum of those four, and this informative has no
                    // withheld section.
                    _payment4807E = new Payment
					{
						CompanyId = payment.CompanyId,
						ContractorId = payment.ContractorId,
						BusinessUnit = payment.BusinessUnit,
						PayDate = payment.PayDate,
						InformativeTypeId = InformativeType.I480_7E,
						Informative = new I480_7E
						{
							AmountPaid = new I480_7EAmountPaid
							{
								Line1 = informative.AmountPaid.InsurancePremiumsPaid,
								Line3 = informative.AmountPaid.TelecommunicationServicesPaid,
								Line4 = informative.AmountPaid.AdvertisingPaid,
								Line5 = informative.AmountPaid.PaymentsInternetCableSatelliteTelevision,
								Total = informative.AmountPaid.InsurancePremiumsPaid +
										informative.AmountPaid.TelecommunicationServicesPaid +
										informative.AmountPaid.AdvertisingPaid +
										informative.AmountPaid.PaymentsInternetCableSatelliteTelevision
							}
						}
					};
					if ((_payment4807E.Informative as I480_7E).AmountPaid.Total > 0)
						_convertedPayments.Add(_payment4807E);
				}
            }
            // Returns the static field's current list instance; the next call assigns a new list
            // to the field rather than clearing this one.
            return _convertedPayments;
        }

        /// <summary>
        /// True when a stored payment of the company has the same contractor, the given informative
        /// type and an exactly equal PayDate. It relies on _allCompanyPayments having been loaded
        /// by the current GenerateNewPaymentEntity call.
        /// </summary>
        private static bool PaymentExist(Payment payment, InformativeType informativeType)
        {
            return _allCompanyPayments.Count(x => x.ContractorId == payment.ContractorId && x.InformativeTypeId == informativeType && x.PayDate == payment.PayDate) > 0;
        }
    }
}
