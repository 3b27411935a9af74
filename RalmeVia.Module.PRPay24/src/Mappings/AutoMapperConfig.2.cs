/*
 * Builds the process-wide AutoMapper configuration in the static constructor of AutoMapperConfig
 * and registers every map in one profile named RaceCSV. Employee models map to employee view
 * models. An IntermediateInformativeModel maps to one report type per informative form: 480_6,
 * 480_6SP, 480_7, 480_7A, 480_7B and 480_7C. For 480_6SP, 480_7A, 480_7B and 480_7C the pair is
 * registered with a whole-object type converter and also with member rules. A member rule casts
 * the model's Informative property to a form-specific view model and copies one value into a
 * destination member named by a string.
 */
using AutoMapper;
using RalmeVia.Module.PRPay24.Models;
using RalmeVia.Module.PRPay24.Models.I480;

namespace RalmeVia.Module.PRPay24.Mappings
{
    /// <summary>
    /// Static holder whose only job is to run the AutoMapper setup in its type initializer; it
    /// keeps no other state, and the configuration it builds lives in AutoMapper's static Mapper.
    /// </summary>
    public static class AutoMapperConfig
    {


        /// <summary>
        /// The runtime runs a static constructor at most once per application domain, before the
        /// type is first used. That makes this the single place where the global Mapper
        /// configuration is set.
        /// </summary>
        static AutoMapperConfig()
        {
            // Mapper.Initialize sets the static configuration that later Mapper.Map calls read. A
            // second Initialize call from anywhere else would replace what is built here.
            Mapper.Initialize(configBase =>
            {

                // Maps are created on the profile rather than on configBase, so they carry the
                // profile name RaceCSV and take that profile's settings instead of the root
                // configuration's.
                var config = configBase.CreateProfile("RaceCSV");

                // StrongName is ignored, so the destination keeps its default value. Configuration
                // validation also does not report it as an unmapped member. All other
                // EmployeeViewModel members rely on AutoMapper's same-name matching against
                // EmployeeModel.
                config.CreateMap<EmployeeModel, EmployeeViewModel>()
                    .ForMember(s => s.StrongName, o => o.Ignore());

                // Module PRPay24.  

                config.CreateMap<IntermediateInformativeModel, Informative480_6SPReport>()
                    .ConvertUsing<box1_3a3bIntermediateToInformativeTypeConverter>();

                // ConvertUsing hands the whole IntermediateInformativeModel to the named converter
                // type, which AutoMapper constructs and calls to produce the report.
                // Member-by-member mapping is not used for that call. The 480_6SP, 480_7B and
                // 480_7C pairs are wired the same way with their own converters.
                config.CreateMap<IntermediateInformativeModel, Informative480_7AReport>()
                    .ConvertUsing<box221234IntermediateToInformativeTypeConverter>();

                // Same pattern as the 480_7A converter. The converter alone decides how an
                // Informative480_7BReport is built from the intermediate model.
                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ConvertUsing<wboxes22798IntermediateToInformativeTypeConverter>();

                // Converter registration for the 480_7C report. Its class name is used as written
                // and resolved by AutoMapper when a map of this pair first runs.
                config.CreateMap<IntermediateInformativeModel, Informative480_7CReport>()
                    .ConvertUsing<wboxes273711228IntermediateToInformativeTypeConverter>();

                // CompanyId and DateRequest are read by casting Informative to
                // Informative480_6ViewModel. If Informative holds any other type when Mapper.Map
                // runs, the cast throws and the mapping fails. The 480_6 member rules near the end
                // of the method cast to I480_6ViewModel instead.
                config.CreateMap<IntermediateInformativeModel, Informative480_6Report>()
                    .ForMember(d => d.CompanyId, o => o.MapFrom(s => ((Informative480_6ViewModel)s.Informative).CompanyId))
                    .ForMember(d => d.DateRequest, o => o.MapFrom(s => ((Informative480_6ViewModel)s.Informative).DateRequest));

                // Each of the three members is named explicitly even though source and destination
                // names match. This pins the pairing for Ss, FirstName and LastName, so it does
                // not depend on name convention.
                config.CreateMap<InformativesReportExclusions, InformativesReportExclusion>()
                    .ForMember(d => d.Ss, o => o.MapFrom(s => s.Ss))
                    .ForMember(d => d.FirstName, o => o.MapFrom(s => s.FirstName))
                    .ForMember(d => d.LastName, o => o.MapFrom(s => s.LastName));

                // Módulo 480_6SP.

                config.CreateMap<IntermediateInformativeModel, Informative480_6SPReport>()
                    .ForMember("CheckPaymentsServicesCorporationsPartnerships", o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesCorporationsPartnerships));

                // The 480_6SP rules name destination members by string. The compiler therefore
                // does not check them against Informative480_6SPReport, and renaming a report
                // property means editing the matching string here. Rules prefixed Check read from
                // AmountPaid.
                config.CreateMap<IntermediateInformativeModel, Informative480_6SPReport>()
                    .ForMember("CheckPaymentsServicesIndividualsWithholding", o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesIndividualsWithholding));

                config.CreateMap<IntermediateInformativeModel, Informative480_6SPReport>()
                    .ForMember("CheckPaymentsServicesCorporationsPartnershipsWithholding", o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding));

                // ReimbursedExpenses and the health-provider payment come from the same AmountPaid
                // object as the service payments. The destination name is the source property name
                // with Check prepended.
                config.CreateMap<IntermediateInformativeModel, Informative480_6SPReport>()
                    .ForMember("CheckReimbursedExpenses", o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ReimbursedExpenses));

                config.CreateMap<IntermediateInformativeModel, Informative480_6SPReport>()
                    .ForMember("CheckResponsibilityPaymentHealthProviders", o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ResponsibilityPaymentHealthProviders));

                // The WCheck rules read from AmountWithheld rather than AmountPaid. For example,
                // WCheckPaymentsServicesIndividualsWithholding takes
                // AmountWithheld.PaymentsServicesIndividualsWithholding, while
                // CheckPaymentsServicesIndividualsWithholding takes the same-named AmountPaid
                // value.
                config.CreateMap<IntermediateInformativeModel, Informative480_6SPReport>()
                    .ForMember("WCheckPaymentsServicesIndividualsWithholding", o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesIndividualsWithholding));

                config.CreateMap<IntermediateInformativeModel, Informative480_6SPReport>()
                    .ForMember("WCheckPaymentsServicesCorporationsPartnershipsWithholding", o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding));

                // Last 480_6SP rule. Every 480_6SP rule casts Informative to I480_6SPViewModel, so
                // a 480_6SP report can only be produced from a model carrying that view model.
                config.CreateMap<IntermediateInformativeModel, Informative480_6SPReport>()
                    .ForMember("WCheckSpecialContributionProfessionalAdvisoryAct482013", o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013));

                // Módulo 480_7.

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                .ForMember("CheckTotalBalanceBeginningYear", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TotalBalanceBeginningYear));

                // The 480_7 rules cast Informative to I480_7ViewModel and read balances,
                // contributions, rollovers and withholdings from its Amount object. Each
                // destination is the source property name prefixed with Check.
                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckContributionsTaxableYear", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.ContributionsTaxableYear));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckRolloverContributions", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverContributions));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckRolloverWithdrawals", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverWithdrawals));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckRefundExcessContributions", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RefundExcessContributions));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckPenaltyWithheld", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.PenaltyWithheld));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckTaxWithheldFromInterest", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldFromInterest));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckTaxWithheldIncomeFromSourcesWithinPuertoRico", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckTaxWithheldIncomeFromGovernmentPensioners", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckTaxWithheldSourceNonResidents", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldSourceNonResidents));

                // FirstPrincipalResidence is read directly from the view model, not from Amount or
                // Distributions. Its destination name therefore has no group prefix after Check.
                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckFirstPrincipalResidence", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).FirstPrincipalResidence));

                // Distribution rules read from the Distributions object. The destination name adds
                // Distributions after Check, so Distributions.Contributions becomes
                // CheckDistributionsContributions.
                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsContributions", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Contributions));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsVoluntaryContributions", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.VoluntaryContributions));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsExemptInterest", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.ExemptInterest));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsInterestFinancialInstitution", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.InterestFinancialInstitution));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsIncomeWithinPR", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.IncomeWithinPR));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsOtherIncome", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.OtherIncome));

                // The three prepaid rules differ only in rate and section suffix. Each source
                // property maps to the destination with the same suffix, for example
                // Prepaid5PctSection1081_06 to CheckDistributionsPrepaid5PctSection1081_06.
                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsPrepaid10PctSection1081_06", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid10PctSection1081_06));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsPrepaid5PctSection1081_06", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid5PctSection1081_06));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsPrepaid8PctSection1023_23", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid8PctSection1023_23));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsTotal", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Total));

                // Government pensioner values sit one level deeper, under
                // Distributions.GovernmentPensioners. Their destination names join both group
                // names after Check.
                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsGovernmentPensionersContributions", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.Contributions));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsGovernmentPensionersElegibleInterest", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.ElegibleInterest));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsGovernmentPensionersOtherIncome", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.OtherIncome));

                // This withholding comes from Amount, like the earlier withholding rules. The
                // economic emergency amounts that follow come from
                // Distributions.EconomicEmergency.
                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckTaxWithheldEconomicEmergency", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldEconomicEmergency));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsEconomicEmergencyTaxableAmount", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.TaxableAmount));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsEconomicEmergencyExemptAmount", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptAmount));

                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsEconomicEmergencyExemptInterest", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptInterest));

                // The subtotal is copied as stored on the view model. It is not recomputed here
                // from the taxable, exempt and exempt-interest amounts.
                config.CreateMap<IntermediateInformativeModel, Informative480_7Report>()
                    .ForMember("CheckDistributionsEconomicEmergencySubtotal", o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.Subtotal));

                // Módulo 480_7A.

                config.CreateMap<IntermediateInformativeModel, Informative480_7AReport>()
                    .ForMember("CheckInterestPaidByBorrower", o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.InterestPaidByBorrower));

                // The 480_7A rules cast Informative to I480_7AViewModel and read every value from
                // its Amount object. This covers interest, loan fees, refunds, property taxes and
                // principal balance.
                config.CreateMap<IntermediateInformativeModel, Informative480_7AReport>()
                    .ForMember("CheckLoanOriginationFeesPaid", o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanOriginationFeesPaid));

                config.CreateMap<IntermediateInformativeModel, Informative480_7AReport>()
                    .ForMember("CheckLoanDiscountFeesPaid", o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanDiscountFeesPaid));

                config.CreateMap<IntermediateInformativeModel, Informative480_7AReport>()
                    .ForMember("CheckRefundInterest", o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.RefundInterest));

                config.CreateMap<IntermediateInformativeModel, Informative480_7AReport>()
                    .ForMember("CheckPropertyTaxes", o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PropertyTaxes));

                config.CreateMap<IntermediateInformativeModel, Informative480_7AReport>()
                    .ForMember("CheckPrincipalBalance", o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PrincipalBalance));

                // Módulo 480_7B.

                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckTotalBalanceOfAccount", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TotalBalanceOfAccount));

                // The 480_7B rules cast Informative to I480_7BViewModel. The Amount values map to
                // Check plus the property name.
                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckContributionsDuringTaxableYear", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.ContributionsDuringTaxableYear));

                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckRolloverContributions", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverContributions));

                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckRolloverWithdrawals", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverWithdrawals));

                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckRefundExcessContributions", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RefundExcessContributions));

                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckTaxWithheldInterest", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldInterest));

                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckTaxWithheldDistributions", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldDistributions));

                // From here on, 480_7B rules read the Distributions object. The destination
                // inserts Distributions after Check, for example Distributions.Prepaid to
                // CheckDistributionsPrepaid.
                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckDistributionsContributions", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Contributions));

                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckDistributionsIncreaseTaxableInterest", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseTaxableInterest));

                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckDistributionsIncreaseExemptInterest", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseExemptInterest));

                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckDistributionsIncreaseIncomeSourcesInPR", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesInPR));

                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckDistributionsIncreaseIncomeSourcesOutPR", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesOutPR));

                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckDistributionsPrepaid", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Prepaid));

                config.CreateMap<IntermediateInformativeModel, Informative480_7BReport>()
                    .ForMember("CheckDistributionsTotal", o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Total));

                // Módulo 480_7C.

                config.CreateMap<IntermediateInformativeModel, Informative480_7CReport>()
                    .ForMember("CheckRolloverContributions", o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions));

                // The 480_7C rules cast Informative to I480_7CViewModel, and every value comes
                // from its Amount object. The destination name is Check followed by the source
                // property name.
                config.CreateMap<IntermediateInformativeModel, Informative480_7CReport>()
                    .ForMember("CheckRolloverDistribution", o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverDistribution));

                config.CreateMap<IntermediateInformativeModel, Informative480_7CReport>()
                    .ForMember("CheckRolloverContributions", o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions));

                config.CreateMap<IntermediateInformativeModel, Informative480_7CReport>()
                    .ForMember("CheckCostOfPensionOrAnnuity", o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.CostOfPensionOrAnnuity));

                config.CreateMap<IntermediateInformativeModel, Informative480_7CReport>()
                    .ForMember("CheckGovernmentalRetirementFund", o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.GovernmentalRetirementFund));

                config.CreateMap<IntermediateInformativeModel, Informative480_7CReport>()
                    .ForMember("CheckTaxWithheldAnnuityOrPeriodicPayments", o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuityOrPeriodicPayments));

                // The 20Pct and 10Pct lump-sum withholdings are separate source properties, and
                // each maps to the destination carrying its own rate suffix.
                config.CreateMap<IntermediateInformativeModel, Informative480_7CReport>()
                    .ForMember("CheckTaxWithheldLumpSumDistributions20Pct", o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions20Pct));

                config.CreateMap<IntermediateInformativeModel, Informative480_7CReport>()
                    .ForMember("CheckTaxWithheldLumpSumDistributions10Pct", o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions10Pct));

                config.CreateMap<IntermediateInformativeModel, Informative480_7CReport>()
                    .ForMember("CheckTaxWithheldPeriodicPaymentsNonQualifiedPlans", o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans));

                config.CreateMap<IntermediateInformativeModel, Informative480_7CReport>()
                    .ForMember("CheckTaxWithheldOtherDistributionsOfQualifiedPlans10Pct", o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct));
                // Módulo 480_6.

                config.CreateMap<IntermediateInformativeModel, Informative480_6Report>()
                    .ForMember("CheckPayerSocialSecurityNumber", o => o.MapFrom(s => ((I480_6ViewModel)s.Informative).PayerSocialSecurityOrFderalEmployersIdNumber));

                // The 480_6 rules cast Informative to I480_6ViewModel. Unlike the money-valued
                // forms above, they copy payer and recipient identity and address fields.
                config.CreateMap<IntermediateInformativeModel, Informative480_6Report>()
                    .ForMember("CheckPayerName", o => o.MapFrom(s => ((I480_6ViewModel)s.Informative).PayerName));

                config.CreateMap<IntermediateInformativeModel, Informative480_6Report>()
                    .ForMember("CheckPayerAddress1", o => o.MapFrom(s => ((I480_6ViewModel)s.Informative).PayerAddress1));

                config.CreateMap<IntermediateInformativeModel, Informative480_6Report>()
                    .ForMember("CheckPayerAddress2", o => o.MapFrom(s => ((I480_6ViewModel)s.Informative).PayerAddress2));

                config.CreateMap<IntermediateInformativeModel, Informative480_6Report>()
                    .ForMember("CheckPayerState", o => o.MapFrom(s => ((I480_6ViewModel)s.Informative).PayerState));

                // The destination CheckRecipientSocialSecurityNumber is fed from
                // RecipientSocialSecurityOrFderalEmployersIdNumber. Source and destination names
                // differ here, so the pairing must be kept by hand if either is renamed.
                config.CreateMap<IntermediateInformativeModel, Informative480_6Report>()
                    .ForMember("CheckRecipientSocialSecurityNumber", o => o.MapFrom(s => ((I480_6ViewModel)s.Informative).RecipientSocialSecurityOrFderalEmployersIdNumber));

                config.CreateMap<IntermediateInformativeModel, Informative480_6Report>()
                    .ForMember("CheckRecipientName", o => o.MapFrom(s => ((I480_6ViewModel)s.Informative).RecipientName));

                config.CreateMap<IntermediateInformativeModel, Informative480_6Report>()
                    .ForMember("CheckRecipientAddress", o => o.MapFrom(s => ((I480_6ViewModel)s.Informative).RecipientAddress));

                config.CreateMap<IntermediateInformativeModel, Informative480_6Report>()
                    .ForMember("CheckRecipientState", o => o.MapFrom(s => ((I480_6ViewModel)s.Informative).RecipientState));

                // Last rule in the profile. The closing of the Initialize lambda ends
                // configuration, and maps registered after this point would not be part of this
                // profile.
                config.CreateMap<IntermediateInformativeModel, Informative480_6Report>()
                    .ForMember("CheckRecipientForeign", o => o.MapFrom(s => ((I480_6ViewModel)s.Informative).RecipientForeign));
            });
        }
    }
}
