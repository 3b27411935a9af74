/*
 * Registers, in AutoMapper's static global configuration, the conversions the module needs between
 * its intermediate informative model and the printable report models, update commands and actions,
 * rectification, configuration and template models, and flat search models. Each report pair hands
 * the whole job to a conversion method on the source object through ConvertUsing, one map per form
 * and language. Most other pairs, such as GenericReport to SpecializedReport, rely on AutoMapper
 * copying members whose names match. The search maps flatten nested amount and distribution values
 * into one flat row after casting the source's Informative property to the view model of that
 * form. Because every map lands in the shared static Mapper, AddMap has to run before any
 * Mapper.Map call for these type pairs.
 */
using RalmeVia.Module.PRPay20.Models;
using AutoMapper;
using RalmeVia.Module.PRPay20.Models.I480;

namespace RalmeVia.Module.PRPay20.Mappings
{
    /// <summary>
    /// Keeps no state of its own; its single method writes into AutoMapper's static configuration,
    /// so every pair it registers is visible to every caller that uses the static Mapper.
    /// </summary>
    public static class AutoMapperConfig
    {
        /// <summary>
        /// Each CreateMap call adds one source-to-destination pair. A pair given ConvertUsing skips
        /// member-by-member mapping and returns whatever the named conversion method builds, so
        /// report layout logic lives in those methods and not here. In the search maps further
        /// down, every ForMember casts Informative to the view model of that form, so the source
        /// must hold that type or a subtype, e.g. an I480_7AViewModel when mapping to
        /// SearchI480_7AModel; the same object mapped to SearchI480_7BModel fails at the cast.
        /// Destination names ending in AW, GP or EE take the same-named fields under
        /// AmountWithheld, GovernmentPensioners or EconomicEmergency, so they don't collide with
        /// fields of the same name under AmountPaid or Distributions.
        /// </summary>
        public static void AddMap()
        {
            /* I480.7 en Inglés*/
			Mapper.CreateMap<IntermediateInformativeModel, I480_7ReportModel>().ConvertUsing(sourceMember => sourceMember.ConvertToI480_7Report());

            /* I480.7 en Español*/
			Mapper.CreateMap<IntermediateInformativeModel, I480_7ReportModelEs>().ConvertUsing(sourceMember => sourceMember.ConvertToI480_7ReportEs());

			/* Forma AC2906 */
			Mapper.CreateMap<IntermediateInformativeModel, AC2906ReportModel>().ConvertUsing(sourceMember => sourceMember.ConvertToAC2906Report());

            /* I480.7-C en Inglés*/
			Mapper.CreateMap<IntermediateInformativeModel, I480_7C_EReportModel>().ConvertUsing(sourceMember => sourceMember.ConvertToI480_7CReport());

            /* I480.7-C en Español*/
			Mapper.CreateMap<IntermediateInformativeModel, I480_7C_EReportModelEs>().ConvertUsing(sourceMember => sourceMember.ConvertToI480_7CReportEs());

            /* I480.7-A en Inglés*/
			Mapper.CreateMap<IntermediateInformativeModel, I480_7A_EReportModel>().ConvertUsing(sourceMember => sourceMember.ConvertToI480_7AReport());

            /* I480.7-A en Español*/
			Mapper.CreateMap<IntermediateInformativeModel, I480_7A_EReportModelEs>().ConvertUsing(sourceMember => sourceMember.ConvertToI480_7AReportEs());

            /* I480.7-B en Inglés*/
			Mapper.CreateMap<IntermediateInformativeModel, I480_7B_EReportModel>().ConvertUsing(sourceMember => sourceMember.ConvertToI480_7BReport());

            /* I480.7-B en Español*/
			Mapper.CreateMap<IntermediateInformativeModel, I480_7B_EReportModelEs>().ConvertUsing(sourceMember => sourceMember.ConvertToI480_7BReportEs());

            /* I480.1 en Inglés*/
			Mapper.CreateMap<IntermediateInformativeModel, I480_1ReportModel>().ConvertUsing(sourceMember => sourceMember.ConvertToI480_1Report());

			/* I480.1 en Español*/
			Mapper.CreateMap<IntermediateInformativeModel, I480_1ReportModelEs>().ConvertUsing(sourceMember => sourceMember.ConvertToI480_1ReportEs());

            /* Informative Model */
            Mapper.CreateMap<IntermediateInformativeModel, UpdateIntermediateInformativeModelCommand>();
            // Built by matching member names alone, unlike the command-to-action pair below, so an
            // action made straight from the informative model never passes through
            // ConvertUpdateInformativeModelAction and only receives members whose names line up.
            Mapper.CreateMap<IntermediateInformativeModel, UpdateInformativeModelAction>();
            // The display model can also be filled from an UpdateRectificationsModelCommand,
            // registered further down; the runtime type of the object a caller passes decides
            // which of the two maps runs.
            Mapper.CreateMap<IntermediateInformativeModel, Rectifications.RectificationsDisplayModel>();
            // With the next line this gives a round trip between the update command and the
            // action, each direction handled by a conversion method on its source type; when a
            // field is added to either type, both methods need the change so the field survives a
            // command-to-action-to-command trip.
            Mapper.CreateMap<UpdateIntermediateInformativeModelCommand, UpdateInformativeModelAction>().ConvertUsing(sourceMember => sourceMember.ConvertUpdateInformativeModelAction());
            // The reverse of the map above; because both directions use ConvertUsing, name
            // matching plays no part here, and any field the conversion method leaves out stays at
            // its default in the resulting command.
            Mapper.CreateMap<UpdateInformativeModelAction, UpdateIntermediateInformativeModelCommand>().ConvertUsing(sourceMember => sourceMember.ConvertUpdateInformativeModelCommand());
            // Convention only: fields of AC2906Config are copied into AC2906Model by matching
            // names, and destination members without a match keep whatever value the new
            // AC2906Model starts with.
            Mapper.CreateMap<AC2906Config, AC2906Model>();

            /* Rectifications Model */
            Mapper.CreateMap<UpdateRectificationsModelCommand, Rectifications.RectificationsModel>();
            // One command type feeds both the rectifications model and the display model, each
            // filled by name matching from the same command, so a renamed command member stops
            // flowing into both at once.
            Mapper.CreateMap<UpdateRectificationsModelCommand, Rectifications.RectificationsDisplayModel>();

            /* Generic and Specialized */
            Mapper.CreateMap<GenericReport, SpecializedReport>();

            /* Configuration */
            Mapper.CreateMap<IntermediateInformativeModel, Configuration.ConfigurationModel>();
            // With the map just above it this forms a two-step chain: informative model to
            // ConfigurationModel, then ConfigurationModel to UpdateConfigurationCommand; no direct
            // informative-to-command map exists, so a caller needing the command maps through
            // ConfigurationModel first.
            Mapper.CreateMap<Configuration.ConfigurationModel, UpdateConfigurationCommand>();
            // Two types named TemplateModel exist, one under Configuration and one under
            // Templates, so both sides are namespace-qualified; dropping a qualifier would make
            // the reference ambiguous or pick the wrong type.
            Mapper.CreateMap<Configuration.TemplateModel, Templates.TemplateModel>();
            // The same Configuration.TemplateModel source also yields the update command by name
            // matching, so a member renamed on the source has to be renamed on both destinations
            // to keep flowing.
            Mapper.CreateMap<Configuration.TemplateModel, Templates.UpdateTemplateCommand>();

            /* Search I 480 6 SP */
            Mapper.CreateMap<IntermediateInformativeModel, SearchI480_6SPModel>()
            .ForMember(s => s.PaymentsServicesIndividualsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesIndividualsWithholding))
            .ForMember(s => s.PaymentsServicesCorporationsPartnershipsWithholding, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.PaymentsServicesCorporationsPartnershipsWithholding))
            .ForMember(s => s.ReimbursedExpenses, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ReimbursedExpenses))
            .ForMember(s => s.ResponsibilityPaymentHealthProviders, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountPaid.ResponsibilityPaymentHealthProviders))
            .ForMember(s => s.PaymentsServicesIndividualsWithholdingAW, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesIndividualsWithholding))
            .ForMember(s => s.PaymentsServicesCorporationsPartnershipsWithholdingAW, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.PaymentsServicesCorporationsPartnershipsWithholding))
            .ForMember(s => s.SpecialContributionProfessionalAdvisoryAct482013, o => o.MapFrom(s => ((I480_6SPViewModel)s.Informative).AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013));

            /* Search I 480 7 */
            Mapper.CreateMap<IntermediateInformativeModel, SearchI480_7Model>()
            .ForMember(s => s.TotalBalanceBeginningYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TotalBalanceBeginningYear))
            .ForMember(s => s.ContributionsTaxableYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.ContributionsTaxableYear))
            .ForMember(s => s.RolloverContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverContributions))
            .ForMember(s => s.RolloverWithdrawals, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverWithdrawals))
            .ForMember(s => s.RefundExcessContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RefundExcessContributions))
            .ForMember(s => s.PenaltyWithheld, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.PenaltyWithheld))
            .ForMember(s => s.TaxWithheldFromInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldFromInterest))
            .ForMember(s => s.TaxWithheldIncomeFromSourcesWithinPuertoRico, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico))
            .ForMember(s => s.TaxWithheldIncomeFromGovernmentPensioners, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners))
            .ForMember(s => s.TaxWithheldSourceNonResidents, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldSourceNonResidents))
            .ForMember(s => s.Contributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Contributions))
            .ForMember(s => s.VoluntaryContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.VoluntaryContributions))
            .ForMember(s => s.ExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.ExemptInterest))
            .ForMember(s => s.InterestFinancialInstitution, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.InterestFinancialInstitution))
            .ForMember(s => s.IncomeWithinPR, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.IncomeWithinPR))
            .ForMember(s => s.OtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.OtherIncome))
            .ForMember(s => s.Prepaid10PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid10PctSection1081_06))
            .ForMember(s => s.Prepaid5PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid5PctSection1081_06))
            .ForMember(s => s.Prepaid8PctSection1023_23, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid8PctSection1023_23))
            .ForMember(s => s.Total, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Total))
            .ForMember(s => s.ContributionsGP, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.Contributions))
            .ForMember(s => s.ElegibleInterestGP, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.ElegibleInterest))
            .ForMember(s => s.OtherIncomeGP, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.OtherIncome))
            .ForMember(s => s.TaxWithheldEconomicEmergency, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldEconomicEmergency))
            .ForMember(s => s.TaxableAmountEE, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.TaxableAmount))
            .ForMember(s => s.ExemptAmountEE, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptAmount))
            .ForMember(s => s.ExemptInterestEE, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.ExemptInterest))
            .ForMember(s => s.SubtotalEE, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.EconomicEmergency.Subtotal));

            /* Search I 480 7 A */
            Mapper.CreateMap<IntermediateInformativeModel, SearchI480_7AModel>()
            .ForMember(s => s.InterestPaidByBorrower, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.InterestPaidByBorrower))
            .ForMember(s => s.LoanOriginationFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanOriginationFeesPaid))
            .ForMember(s => s.LoanDiscountFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanDiscountFeesPaid))
            .ForMember(s => s.RefundInterest, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.RefundInterest))
            .ForMember(s => s.PropertyTaxes, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PropertyTaxes))
			.ForMember(s => s.PrincipalBalance, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PrincipalBalance));

            /* Search I 480 7 B */
            Mapper.CreateMap<IntermediateInformativeModel, SearchI480_7BModel>()
            .ForMember(s => s.TotalBalanceOfAccount, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TotalBalanceOfAccount))
            .ForMember(s => s.ContributionsDuringTaxableYear, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.ContributionsDuringTaxableYear))
            .ForMember(s => s.RolloverContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverContributions))
            .ForMember(s => s.RolloverWithdrawals, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverWithdrawals))
            .ForMember(s => s.RefundExcessContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RefundExcessContributions))
            .ForMember(s => s.TaxWithheldInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldInterest))
            .ForMember(s => s.TaxWithheldDistributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldDistributions))
            .ForMember(s => s.Contributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Contributions))
            .ForMember(s => s.IncreaseTaxableInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseTaxableInterest))
            .ForMember(s => s.IncreaseExemptInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseExemptInterest))
            .ForMember(s => s.IncreaseIncomeSourcesInPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesInPR))
            .ForMember(s => s.IncreaseIncomeSourcesOutPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesOutPR))
            .ForMember(s => s.Prepaid, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Prepaid))
			.ForMember(s => s.Total, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Total));

            /* Search I 480 7 C */
            Mapper.CreateMap<IntermediateInformativeModel, SearchI480_7CModel>()
            .ForMember(s => s.RolloverContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
            .ForMember(s => s.RolloverDistribution, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverDistribution))
            .ForMember(s => s.RolloverContributions2, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
            .ForMember(s => s.CostOfPensionOrAnnuity, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.CostOfPensionOrAnnuity))
            .ForMember(s => s.GovernmentalRetirementFund, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.GovernmentalRetirementFund))
            .ForMember(s => s.TaxWithheldAnnuityOrPeriodicPayments, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuityOrPeriodicPayments))
            .ForMember(s => s.TaxWithheldLumpSumDistributions20Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions20Pct))
            .ForMember(s => s.TaxWithheldLumpSumDistributions10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions10Pct))
            .ForMember(s => s.TaxWithheldPeriodicPaymentsNonQualifiedPlans, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans))
            .ForMember(s => s.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct))
			.ForMember(s => s.TaxWithheldAnnuities, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuities))
			.ForMember(s => s.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA));
        }
    }
}
