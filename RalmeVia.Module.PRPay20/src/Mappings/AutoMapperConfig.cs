/*
 * Registers AutoMapper maps that turn an IntermediateInformativeModel into one of four view model
 * types, I480_6AViewModel through I480_6DViewModel, taking the amounts from the object held in its
 * Informative property. Each map casts Informative to the very type it produces. The intermediate
 * model therefore wraps an already-typed form, and the map copies that form's figures onto a fresh
 * instance of the same type. Destination members not named in a ForMember are left to AutoMapper's
 * name matching against IntermediateInformativeModel itself. ConfigureMappings registers on the
 * static Mapper, so it has to run before any Mapper.Map call for these type pairs.
 */
using AutoMapper;
using RalmeVia.Module.PRPay20.Models.I480;

namespace RalmeVia.Module.PRPay20.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// Registers all four maps in one pass and has no guards or return value. Each CreateMap
        /// chain covers a different destination type, so their order relative to each other has no
        /// effect. A new amount field added to any of these view models is copied from Informative
        /// only if a ForMember is added here for it. Without one, AutoMapper's convention matching
        /// on IntermediateInformativeModel supplies its value.
        /// </summary>
        public static void ConfigureMappings()
        {
            // Thirteen members are mapped, all under AmountPaid; this type has no AmountWithheld
            // block. The cast inside each MapFrom is evaluated when a mapping runs, not when this
            // line registers it. An Informative holding anything other than I480_6AViewModel
            // therefore shows up only at map time, as a cast failure. Total is copied as stored
            // rather than summed. For example, if the held form's lines add to 100 but its Total
            // is 150, the mapped result carries 150.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6AViewModel>()
                .ForMember(o => o.AmountPaid.InterestSection04,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.InterestSection04))
                .ForMember(o => o.AmountPaid.InterestSection05B,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.InterestSection05B))
                .ForMember(o => o.AmountPaid.OtherInterests,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.OtherInterests))
                .ForMember(o => o.AmountPaid.DividendsNoWithholding,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.DividendsNoWithholding))
                .ForMember(o => o.AmountPaid.CapitalGainDistributions,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.CapitalGainDistributions))
                .ForMember(o => o.AmountPaid.DebtDischarge,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.DebtDischarge))
                .ForMember(o => o.AmountPaid.Royalties,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.Royalties))
                .ForMember(o => o.AmountPaid.PaymentsVirtualTechnologyToolsOtherSubscriptions,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.PaymentsVirtualTechnologyToolsOtherSubscriptions))
                .ForMember(o => o.AmountPaid.ProfessionalAssociationsFees,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.ProfessionalAssociationsFees))
                .ForMember(o => o.AmountPaid.HomeownersAssociationsFeesPaid,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.HomeownersAssociationsFeesPaid))
                .ForMember(o => o.AmountPaid.OtherPayments,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.OtherPayments))
                .ForMember(o => o.AmountPaid.GrossProceeds,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.GrossProceeds))
                .ForMember(o => o.AmountPaid.Total,
                    o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.Total));

            // Nine categories are mapped twice, once under AmountPaid and once under
            // AmountWithheld, with identical member names in the same order. Keeping the two lists
            // parallel lets a reader compare them line by line, and adding a category means adding
            // a matching pair here. Unlike the I480_6AViewModel map, no Total member is named for
            // either group, so this chain does not copy a total from Informative.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6BViewModel>()
                .ForMember(o => o.AmountPaid.PaymentsJudicial,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.PaymentsJudicial))
                .ForMember(o => o.AmountPaid.DividendsWithhold15,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsWithhold15))
                .ForMember(o => o.AmountPaid.DividendsSubjectPreferentialRateSpecialAct,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsSubjectPreferentialRateSpecialAct))
                .ForMember(o => o.AmountPaid.CompensationPaidSport,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.CompensationPaidSport))
                .ForMember(o => o.AmountPaid.InterestSection04,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.InterestSection04))
                .ForMember(o => o.AmountPaid.InterestSection05B,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.InterestSection05B))
                .ForMember(o => o.AmountPaid.DividendsIndustrial,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsIndustrial))
                .ForMember(o => o.AmountPaid.DividendsAct142017,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsAct142017))
                .ForMember(o => o.AmountPaid.OtherPayments,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.OtherPayments))
                .ForMember(o => o.AmountWithheld.PaymentsJudicial,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.PaymentsJudicial))
                .ForMember(o => o.AmountWithheld.DividendsWithhold15,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsWithhold15))
                .ForMember(o => o.AmountWithheld.DividendsSubjectPreferentialRateSpecialAct,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsSubjectPreferentialRateSpecialAct))
                .ForMember(o => o.AmountWithheld.CompensationPaidSport,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.CompensationPaidSport))
                .ForMember(o => o.AmountWithheld.InterestSection04,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.InterestSection04))
                .ForMember(o => o.AmountWithheld.InterestSection05B,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.InterestSection05B))
                .ForMember(o => o.AmountWithheld.DividendsIndustrial,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsIndustrial))
                .ForMember(o => o.AmountWithheld.DividendsAct142017,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsAct142017))
                .ForMember(o => o.AmountWithheld.OtherPayments,
                    o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.OtherPayments));

            // AmountPaid has fifteen members and AmountWithheld has fourteen, and the two lists do
            // not mirror each other. PaymentsForServicesRenderedOutsideOfPuertoRico and
            // OtherPaymentsNotSubjectWithholding appear only under AmountPaid.
            // ProfesionalAndAdvisorAct48 appears only under AmountWithheld. The first thirteen
            // names, from SalariesWagesCompensations through Others, match in both groups and in
            // the same order. When copying a line from one group to the other, check that the
            // category actually exists in the target group.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6CViewModel>()
                .ForMember(o => o.AmountPaid.SalariesWagesCompensations,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.SalariesWagesCompensations))
                .ForMember(o => o.AmountPaid.ServicesRenderedIndependentContractors,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.ServicesRenderedIndependentContractors))
                .ForMember(o => o.AmountPaid.CompensationPaidByIntlAsscFedSportTeam,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(o => o.AmountPaid.SaleOfProperty,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.SaleOfProperty))
                .ForMember(o => o.AmountPaid.Dividends,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends))
                .ForMember(o => o.AmountPaid.Dividends10,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends10))
                .ForMember(o => o.AmountPaid.Dividends15,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends15))
                .ForMember(o => o.AmountPaid.Royalties,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Royalties))
                .ForMember(o => o.AmountPaid.RoyaltiesGreater10Pct,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.RoyaltiesGreater10Pct))
                .ForMember(o => o.AmountPaid.Interest,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Interest))
                .ForMember(o => o.AmountPaid.Rents,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Rents))
                .ForMember(o => o.AmountPaid.PublicShows,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.PublicShows))
                .ForMember(o => o.AmountPaid.Others,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Others))
                .ForMember(o => o.AmountPaid.PaymentsForServicesRenderedOutsideOfPuertoRico,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.PaymentsForServicesRenderedOutsideOfPuertoRico))
                .ForMember(o => o.AmountPaid.OtherPaymentsNotSubjectWithholding,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.OtherPaymentsNotSubjectWithholding))
                .ForMember(o => o.AmountWithheld.SalariesWagesCompensations,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.SalariesWagesCompensations))
                .ForMember(o => o.AmountWithheld.ServicesRenderedIndependentContractors,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.ServicesRenderedIndependentContractors))
                .ForMember(o => o.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(o => o.AmountWithheld.SaleOfProperty,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.SaleOfProperty))
                .ForMember(o => o.AmountWithheld.Dividends,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends))
                .ForMember(o => o.AmountWithheld.Dividends10,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends10))
                .ForMember(o => o.AmountWithheld.Dividends15,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends15))
                .ForMember(o => o.AmountWithheld.Royalties,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Royalties))
                .ForMember(o => o.AmountWithheld.RoyaltiesGreater10Pct,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.RoyaltiesGreater10Pct))
                .ForMember(o => o.AmountWithheld.Interest,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Interest))
                .ForMember(o => o.AmountWithheld.Rents,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Rents))
                .ForMember(o => o.AmountWithheld.PublicShows,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.PublicShows))
                .ForMember(o => o.AmountWithheld.Others,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Others))
                .ForMember(o => o.AmountWithheld.ProfesionalAndAdvisorAct48,
                    o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.ProfesionalAndAdvisorAct48));

            // This type holds its figures as eight top-level members rather than in AmountPaid and
            // AmountWithheld groups. Each ForMember therefore names a direct property and reads
            // the same property from the cast Informative, and no withheld amounts are mapped. The
            // member names, including suffixes such as Section1023_06j and Section1031_01b, must
            // be kept exactly. Both the destination and the source expression refer to the same
            // member on I480_6DViewModel, so a rename has to change both sides of the line.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6DViewModel>()
                .ForMember(o => o.AccumulatedGain, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).AccumulatedGain))
                .ForMember(o => o.DistributionsAmountsSection1023_06j,
                    o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsAmountsSection1023_06j))
                .ForMember(o => o.CompensationInjuriesSection1031_01b,
                    o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).CompensationInjuriesSection1031_01b))
                .ForMember(o => o.DistributionsNonDeductibleRetirementAccts,
                    o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsNonDeductibleRetirementAccts))
                .ForMember(o => o.RentResidentialProperty, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).RentResidentialProperty))
                .ForMember(o => o.InterestObligationsUSA, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsUSA))
                .ForMember(o => o.InterestObligationsPR, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsPR))
                .ForMember(o => o.InterestMortgage, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestMortgage));
        }
    }
}
