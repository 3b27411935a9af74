/*
 * Registers four AutoMapper maps, each turning the same IntermediateInformativeModel into one of
 * the I480_660, I480_661, I480_662 or I480_663 record types. Every rule in a map casts the model's
 * Informative property to one fixed view model type and copies a single amount into a numbered
 * destination member. The caller picks a destination type by picking the Map target, and that
 * target has to match the view model actually held in Informative. The maps take effect only after
 * I480MapEntity has run on the configuration expression used to build the mapper configuration.
 */
using System.Reflection;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using NLog;
using RalmeVia.Module.PRPay25.Models.I480;
using RalmeVia.Utils;

namespace RalmeVia.Module.PRPay25.Mappings
{
	public static partial class AutoMapperConfig
	{
		/// <summary>
		/// Adds the maps to the supplied configuration expression and returns nothing. Call it
		/// while the mapper configuration is being built, because AutoMapper reads the configured
		/// maps when it creates the configuration. Every rule uses an explicit cast, so a map can
		/// be used only when Informative holds the view model type that the rule casts to. With any
		/// other type in Informative, running the map in memory fails with an invalid cast.
		/// </summary>
		public static void I480MapEntity(IMapperConfigurationExpression config)
		{
			// Expects Informative to be an I480_6AViewModel. Only paid amounts are set, and each
			// is read from the nested AmountPaid object. The destination numbers follow the source
			// order but are not consecutive: 7N, 7Y and 7M come first, then 8M, 9N, 10M, 11N, 12N,
			// 13M, 15M, 16M and 17. Amount_22M receives the view model's own AmountPaid.Total and
			// is not summed here. For example, if AmountPaid.Royalties is 250, then Amount_11N
			// becomes 250.
			config.CreateMap<IntermediateInformativeModel, I480_660>()
				.ForMember(o => o.Amount_7N, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.InterestSection04))
				.ForMember(o => o.Amount_7Y, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.InterestSection05B))
				.ForMember(o => o.Amount_7M, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.OtherInterests))
				.ForMember(o => o.Amount_8M, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.DividendsNoWithholding))
				.ForMember(o => o.Amount_9N, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.CapitalGainDistributions))
				.ForMember(o => o.Amount_10M, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.DebtDischarge))
				.ForMember(o => o.Amount_11N, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.Royalties))
				.ForMember(o => o.Amount_12N, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.PaymentsVirtualTechnologyToolsOtherSubscriptions))
				.ForMember(o => o.Amount_13M, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.ProfessionalAssociationsFees))
				.ForMember(o => o.Amount_15M, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.HomeownersAssociationsFeesPaid))
				.ForMember(o => o.Amount_16M, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.OtherPayments))
				.ForMember(o => o.Amount_17, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.GrossProceeds))
				.ForMember(o => o.Amount_22M, s => s.MapFrom(o => ((I480_6AViewModel)o.Informative).AmountPaid.Total))
				;
			config.CreateMap<IntermediateInformativeModel, I480_661>()
				.ForMember(o => o.Amount_40, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountPaid.PaymentsJudicial))
				.ForMember(o => o.Amount_41, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountPaid.DividendsWithhold15))
				.ForMember(o => o.Amount_42, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountPaid.DividendsSubjectPreferentialRateSpecialAct))
				.ForMember(o => o.Amount_43, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountPaid.CompensationPaidSport))
				.ForMember(o => o.Amount_44, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountPaid.InterestSection04))
				.ForMember(o => o.Amount_45, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountPaid.InterestSection05B))
				.ForMember(o => o.Amount_46, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountPaid.DividendsIndustrial))
				.ForMember(o => o.Amount_47, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountPaid.DividendsAct142017))
				.ForMember(o => o.Amount_48, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountPaid.OtherPayments))

				.ForMember(o => o.Amount_40_Withheld, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountWithheld.PaymentsJudicial))
				.ForMember(o => o.Amount_41_Withheld, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountWithheld.DividendsWithhold15))
				.ForMember(o => o.Amount_42_Withheld, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountWithheld.DividendsSubjectPreferentialRateSpecialAct))
				.ForMember(o => o.Amount_43_Withheld, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountWithheld.CompensationPaidSport))
				.ForMember(o => o.Amount_44_Withheld, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountWithheld.InterestSection04))
				.ForMember(o => o.Amount_45_Withheld, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountWithheld.InterestSection05B))
				.ForMember(o => o.Amount_46_Withheld, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountWithheld.DividendsIndustrial))
				.ForMember(o => o.Amount_47_Withheld, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountWithheld.DividendsAct142017))
				.ForMember(o => o.Amount_48_Withheld, s => s.MapFrom(o => ((I480_6BViewModel)o.Informative).AmountWithheld.OtherPayments))
				;
			config.CreateMap<IntermediateInformativeModel, I480_662>()
				.ForMember(o => o.Amount_49, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.SalariesWagesCompensations))
				.ForMember(o => o.Amount_50, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.ServicesRenderedIndependentContractors))
				.ForMember(o => o.Amount_51, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.CompensationPaidByIntlAsscFedSportTeam))
				.ForMember(o => o.Amount_52, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.SaleOfProperty))
				.ForMember(o => o.Amount_53, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.Dividends))
				.ForMember(o => o.Amount_54, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.Dividends10))
				.ForMember(o => o.Amount_55, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.Dividends15))
				.ForMember(o => o.Amount_56, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.Royalties))
				.ForMember(o => o.Amount_57, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.RoyaltiesGreater10Pct))
				.ForMember(o => o.Amount_58, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.Interest))
				.ForMember(o => o.Amount_59, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.Rents))
				.ForMember(o => o.Amount_60, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.PublicShows))
				.ForMember(o => o.Amount_61, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.Others))
				.ForMember(o => o.Amount_62, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.PaymentsForServicesRenderedOutsideOfPuertoRico))
				.ForMember(o => o.Amount_63, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountPaid.OtherPaymentsNotSubjectWithholding))

				.ForMember(o => o.Amount_49_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.SalariesWagesCompensations))
				.ForMember(o => o.Amount_50_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.ServicesRenderedIndependentContractors))
				.ForMember(o => o.Amount_51_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.CompensationPaidByIntlAsscFedSportTeam))
				.ForMember(o => o.Amount_52_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.SaleOfProperty))
				.ForMember(o => o.Amount_53_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.Dividends))
				.ForMember(o => o.Amount_54_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.Dividends10))
				.ForMember(o => o.Amount_55_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.Dividends15))
				.ForMember(o => o.Amount_56_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.Royalties))
				.ForMember(o => o.Amount_57_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.RoyaltiesGreater10Pct))
				.ForMember(o => o.Amount_58_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.Interest))
				.ForMember(o => o.Amount_59_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.Rents))
				.ForMember(o => o.Amount_60_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.PublicShows))
				.ForMember(o => o.Amount_61_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.Others))
				.ForMember(o => o.Amount_62_Withheld, s => s.MapFrom(o => ((I480_6CViewModel)o.Informative).AmountWithheld.ProfesionalAndAdvisorAct48))
				;
			// Expects Informative to be an I480_6DViewModel. Unlike the other three maps, every
			// amount here is read directly from a top-level property of the view model, with no
			// AmountPaid or AmountWithheld object. Only Amount_64 through Amount_71 are set, one
			// per property, and no withheld members are configured. For example, Amount_70 takes
			// InterestObligationsUSA and Amount_71 takes InterestObligationsPR.
			config.CreateMap<IntermediateInformativeModel, I480_663>()
				.ForMember(o => o.Amount_64, s => s.MapFrom(o => ((I480_6DViewModel)o.Informative).AccumulatedGain))
				.ForMember(o => o.Amount_65, s => s.MapFrom(o => ((I480_6DViewModel)o.Informative).DistributionsAmountsSection1023_06j))
				.ForMember(o => o.Amount_66, s => s.MapFrom(o => ((I480_6DViewModel)o.Informative).CompensationInjuriesSection1031_01b))
				.ForMember(o => o.Amount_67, s => s.MapFrom(o => ((I480_6DViewModel)o.Informative).DisabilityPensionAmount))
				.ForMember(o => o.Amount_68, s => s.MapFrom(o => ((I480_6DViewModel)o.Informative).DistributionsNonDeductibleRetirementAccts))
				.ForMember(o => o.Amount_69, s => s.MapFrom(o => ((I480_6DViewModel)o.Informative).RentResidentialProperty))
				.ForMember(o => o.Amount_70, s => s.MapFrom(o => ((I480_6DViewModel)o.Informative).InterestObligationsUSA))
				.ForMember(o => o.Amount_71, s => s.MapFrom(o => ((I480_6DViewModel)o.Informative).InterestObligationsPR))
				;

		}
	}
}
