/*
 * Registers AutoMapper maps from IntermediateInformativeModel to four I480 view models: 6A, 6B, 6C
 * and 6D. For each target there are two CreateMap calls on the same source and destination pair.
 * The first attaches an AfterMap step that passes the source and the finished destination to
 * CopyPropertiesTo. The second lists per-member rules, and every rule reads from s.Informative
 * cast to that same destination view model type, so the intermediate model is expected to carry a
 * view model of the matching form. All registration goes through the static Mapper, so these maps
 * are global configuration shared by every later Mapper.Map call.
 */
using AutoMapper;
using RalmeVia.Module.PRPay19.Models.I480;

namespace RalmeVia.Module.PRPay19.Mappings
{
    #region Copy Paste

    /// <summary>
    /// The class has no fields and no members besides the static constructor below, so loading the
    /// type and running that constructor is its only effect.
    /// </summary>
    public static class AutoMapperConfig
    {

        #region Informative I480.6A Payees (Line 12)

        /// <summary>
        /// The runtime runs a static constructor at most once per application domain, on first use
        /// of the type, and code never calls it directly. If any CreateMap or ForMember call here
        /// throws, the runtime wraps the exception in TypeInitializationException. Every later use
        /// of the type then fails the same way, so a bad rule shows up as that wrapper and not at
        /// the line that caused it. Each block touches only its own source and destination pair, so
        /// the four blocks do not depend on each other's order. Within each block, the AfterMap
        /// registration comes before the member rules.
        /// </summary>
        static AutoMapperConfig()
        {
           
            //MAPPING DE I480.6A
            Mapper.CreateMap<IntermediateInformativeModel, I480_6AViewModel>().AfterMap((isrc, i480) => isrc.CopyPropertiesTo(i480));

            // The 6A rules cover fifteen members, all under AmountPaid, and unlike 6B and 6C there
            // is no AmountWithheld group. Total is read from the source's own Total and is not
            // summed from the other fields here. For example, a source with Rents 100, Royalties
            // 50 and Total 0 yields a destination Total of 0. Each lambda casts s.Informative to
            // I480_6AViewModel, so a source whose Informative holds another runtime type makes the
            // cast fail when Map runs, not at registration.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6AViewModel>()
                .ForMember(d => d.AmountPaid.Rents, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.Rents))
                .ForMember(d => d.AmountPaid.InterestSection04, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.InterestSection04))
                .ForMember(d => d.AmountPaid.InterestSection05B, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.InterestSection05B))
                .ForMember(d => d.AmountPaid.DividendsNoWithholding, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.DividendsNoWithholding))
                .ForMember(d => d.AmountPaid.CapitalGainDistributions, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.CapitalGainDistributions))
                .ForMember(d => d.AmountPaid.DebtDischarge, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.DebtDischarge))
                .ForMember(d => d.AmountPaid.Royalties, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.Royalties))
                .ForMember(d => d.AmountPaid.ElectricPower, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.ElectricPower))
                .ForMember(d => d.AmountPaid.WaterAndSewage, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.WaterAndSewage))
                .ForMember(d => d.AmountPaid.ProfessionalAssociationsFees, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.ProfessionalAssociationsFees))
                .ForMember(d => d.AmountPaid.ContinuingEducationProfessionsTrades, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.ContinuingEducationProfessionsTrades))
                .ForMember(d => d.AmountPaid.HomeownersAssociationsFeesPaid, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.HomeownersAssociationsFeesPaid))
                .ForMember(d => d.AmountPaid.OtherPayments, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.OtherPayments))
                .ForMember(d => d.AmountPaid.GrossProceeds, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.GrossProceeds))
                .ForMember(d => d.AmountPaid.Total, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.Total));

            // MAPPING I480.6B PAYEE STATEMENT (LINE 13)

            Mapper.CreateMap<IntermediateInformativeModel, I480_6BViewModel>().AfterMap((isrc, i480) => isrc.CopyPropertiesTo(i480));

            // The 6B rules map nine AmountPaid members and nine AmountWithheld members with the
            // same nine names in both groups. Each withheld value comes from the source's
            // AmountWithheld group, never from AmountPaid. Adding a category here therefore takes
            // two rules, one per group, to keep the groups mirrored. As with 6A, the cast to
            // I480_6BViewModel needs s.Informative to be of that type when Map runs.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6BViewModel>()
                // AMOUNT PAID     
                .ForMember(d => d.AmountPaid.PaymentsJudicial, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.PaymentsJudicial))
                .ForMember(d => d.AmountPaid.DividendsWithhold15, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsWithhold15))
                .ForMember(d => d.AmountPaid.DividendsSubjectPreferentialRateSpecialAct, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsSubjectPreferentialRateSpecialAct))
                .ForMember(d => d.AmountPaid.CompensationPaidSport, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.CompensationPaidSport))
                .ForMember(d => d.AmountPaid.InterestSection04, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.InterestSection04))
                .ForMember(d => d.AmountPaid.InterestSection05B, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.InterestSection05B))
                .ForMember(d => d.AmountPaid.DividendsIndustrial, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsIndustrial))
                .ForMember(d => d.AmountPaid.DividendsAct142017, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsAct142017))
                .ForMember(d => d.AmountPaid.OtherPayments, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.OtherPayments))
                // AMOUNT WhithHeld           
                .ForMember(d => d.AmountWithheld.PaymentsJudicial, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.PaymentsJudicial))
                .ForMember(d => d.AmountWithheld.DividendsWithhold15, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsWithhold15))
                .ForMember(d => d.AmountWithheld.DividendsSubjectPreferentialRateSpecialAct, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsSubjectPreferentialRateSpecialAct))
                .ForMember(d => d.AmountWithheld.CompensationPaidSport, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.CompensationPaidSport))
                .ForMember(d => d.AmountWithheld.InterestSection04, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.InterestSection04))
                .ForMember(d => d.AmountWithheld.InterestSection05B, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.InterestSection05B))
                .ForMember(d => d.AmountWithheld.DividendsIndustrial, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsIndustrial))
                .ForMember(d => d.AmountWithheld.DividendsAct142017, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsAct142017))
                .ForMember(d => d.AmountWithheld.OtherPayments, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.OtherPayments));

            // MAPPING I480.6C PAYEE STATEMENT(LINE 14)

            Mapper.CreateMap<IntermediateInformativeModel, I480_6CViewModel>().AfterMap((isrc, i480) => isrc.CopyPropertiesTo(i480));

            // The 6C rules map fourteen members in each group, but the groups are not mirrored.
            // PaymentsNotSubjectToWithholding is mapped only under AmountPaid, and
            // ProfesionalAndAdvisorAct48 only under AmountWithheld. All other names appear in both
            // groups. When adding or removing a category, check each group on its own rather than
            // copying one list into the other. The cast target is I480_6CViewModel, so
            // s.Informative must hold that type.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6CViewModel>()
                // AMOUNT PAID        
                .ForMember(d => d.AmountPaid.SalariesWagesCompensations, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.SalariesWagesCompensations))
                .ForMember(d => d.AmountPaid.ServicesRenderedIndependentContractors, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.ServicesRenderedIndependentContractors))
                .ForMember(d => d.AmountPaid.CompensationPaidByIntlAsscFedSportTeam, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(d => d.AmountPaid.SaleOfProperty, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.SaleOfProperty))
                .ForMember(d => d.AmountPaid.Dividends, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends))
                .ForMember(d => d.AmountPaid.Dividends10, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends10))
                .ForMember(d => d.AmountPaid.Dividends15, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends15))
                .ForMember(d => d.AmountPaid.Royalties, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Royalties))
                .ForMember(d => d.AmountPaid.RoyaltiesGreater10Pct, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.RoyaltiesGreater10Pct))
                .ForMember(d => d.AmountPaid.Interest, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Interest))
                .ForMember(d => d.AmountPaid.Rents, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Rents))
                .ForMember(d => d.AmountPaid.PublicShows, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.PublicShows))
                .ForMember(d => d.AmountPaid.Others, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Others))
                .ForMember(d => d.AmountPaid.PaymentsNotSubjectToWithholding, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.PaymentsNotSubjectToWithholding))
                // AMOUNT WithHELD        
                .ForMember(d => d.AmountWithheld.SalariesWagesCompensations, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.SalariesWagesCompensations))
                .ForMember(d => d.AmountWithheld.ServicesRenderedIndependentContractors, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.ServicesRenderedIndependentContractors))
                .ForMember(d => d.AmountWithheld.CompensationPaidByIntlAsscFedSportTeam, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(d => d.AmountWithheld.SaleOfProperty, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.SaleOfProperty))
                .ForMember(d => d.AmountWithheld.Dividends, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends))
                .ForMember(d => d.AmountWithheld.Dividends10, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends10))
                .ForMember(d => d.AmountWithheld.Dividends15, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends15))
                .ForMember(d => d.AmountWithheld.Royalties, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Royalties))
                .ForMember(d => d.AmountWithheld.RoyaltiesGreater10Pct, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.RoyaltiesGreater10Pct))
                .ForMember(d => d.AmountWithheld.Interest, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Interest))
                .ForMember(d => d.AmountWithheld.Rents, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Rents))
                .ForMember(d => d.AmountWithheld.PublicShows, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.PublicShows))
                .ForMember(d => d.AmountWithheld.Others, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Others))
                .ForMember(d => d.AmountWithheld.ProfesionalAndAdvisorAct48, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.ProfesionalAndAdvisorAct48));


            // MAPPING I480.6D  PAYEE STATEMENT (Line 15)
            Mapper.CreateMap<IntermediateInformativeModel, I480_6DViewModel>().AfterMap((isrc, i480) => isrc.CopyPropertiesTo(i480));

            // The 6D rules map seven members that sit directly on the view model, with no
            // AmountPaid or AmountWithheld grouping. Each destination member reads the same-named
            // member of s.Informative cast to I480_6DViewModel. A new 6D amount therefore needs
            // one rule at this top level, not a nested path like those used for 6A, 6B and 6C.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6DViewModel>()
                .ForMember(d => d.AccumulatedGain, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).AccumulatedGain))
                .ForMember(d => d.DistributionsAmountsSection1023_06j, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsAmountsSection1023_06j))
                .ForMember(d => d.CompensationInjuriesSection1031_01b, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).CompensationInjuriesSection1031_01b))
                .ForMember(d => d.DistributionsNonDeductibleRetirementAccts, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsNonDeductibleRetirementAccts))
                .ForMember(d => d.RentResidentialProperty, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).RentResidentialProperty))
                .ForMember(d => d.InterestObligationsUSA, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsUSA))
                .ForMember(d => d.InterestObligationsPR, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsPR));

            
        }

        #endregion

    }
    #endregion
}
