/*
 * Registers AutoMapper maps that turn one IntermediateInformativeModel into the per-form amount
 * records I480_6AAmountPaidRecord, I480_6BAmountPaidRecord, I480_6BAmountWithheldRecord,
 * I480_6CAmountPaidRecord, I480_6CAmountWithheldRecord and I480_6DRecord. Each map casts the
 * model's Informative property to the matching form view model and copies amounts from its
 * AmountPaid or AmountWithheld section, or for 6D from the view model itself. The maps go through
 * the static Mapper API, so they live in process-wide AutoMapper configuration that every later
 * Mapper.Map call shares. Because every member expression casts Informative, a record type must
 * only be requested for a model whose Informative really is that form's view model.
 */
using AutoMapper;
using RalmeVia.Module.PRPay25;
using RalmeVia.Module.PRPay25.Enums;
using RalmeVia.Module.PRPay25.Models.Notices;
using RalmeVia.Module.PRPay26.Models.I480;

namespace RalmeVia.Module.PRPay26.Mappings
{
    /// <summary>
    /// Holds no members of its own; its only work happens in the static constructor.
    /// </summary>
    public static class AutoMapperConfig
    {
        /// <summary>
        /// The runtime runs this constructor at most once, and no member of this class triggers it,
        /// so the maps exist only after the type has been initialised by some other means. Each
        /// CreateMap pairs the same source with a different destination type, so no registration
        /// replaces another and their order does not matter.
        /// </summary>
        static AutoMapperConfig()
        {
            // Thirteen members come from the 6A view model's AmountPaid. Two take a differently
            // named source: InterestSection04 feeds Interest and InterestSection05B feeds
            // InterestSec931031. Total is copied as stored, not summed from the other twelve, so
            // the record carries whatever Total the view model holds.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6AAmountPaidRecord>()
                .ForMember(d => d.DebtDischarge, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.DebtDischarge))
                .ForMember(d => d.DividendsNoWithholding, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.DividendsNoWithholding))
                .ForMember(d => d.GrossProceeds, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.GrossProceeds))
                .ForMember(d => d.Interest, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.InterestSection04))
                .ForMember(d => d.InterestSec931031, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.InterestSection05B))
                .ForMember(d => d.OtherInterests, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.OtherInterests))
                .ForMember(d => d.CapitalGainDistributions, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.CapitalGainDistributions))
                .ForMember(d => d.Royalties, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.Royalties))
                .ForMember(d => d.HomeownersAssociationsFeesPaid, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.HomeownersAssociationsFeesPaid))
                .ForMember(d => d.PaymentsVirtualTechnologyToolsOtherSubscriptions, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.PaymentsVirtualTechnologyToolsOtherSubscriptions))
                .ForMember(d => d.ProfessionalAssociationsFees, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.ProfessionalAssociationsFees))
                .ForMember(d => d.OtherPayments, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.OtherPayments))
                .ForMember(d => d.Total, o => o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.Total));

            // Uses the same interest pairings as the 6A map, InterestSection04 to Interest and
            // InterestSection05B to InterestSec931031. No Total member is set here.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6BAmountPaidRecord>()
                .ForMember(d => d.PaymentsJudicial, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.PaymentsJudicial))
                .ForMember(d => d.DividendsWithhold15, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsWithhold15))
                .ForMember(d => d.DividendsSubjectPreferentialRateSpecialAct, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsSubjectPreferentialRateSpecialAct))
                .ForMember(d => d.CompensationPaidSport, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.CompensationPaidSport))
                .ForMember(d => d.Interest, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.InterestSection04))
                .ForMember(d => d.InterestSec931031, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.InterestSection05B))
                .ForMember(d => d.DividendsIndustrial, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsIndustrial))
                .ForMember(d => d.DividendsAct142017, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsAct142017))
                .ForMember(d => d.OtherPayments, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.OtherPayments));

            // Lists the same nine destination members as the 6B paid map and differs only in
            // reading AmountWithheld instead of AmountPaid. A member added to one of the two maps
            // needs the matching line in the other, or the paid and withheld records stop lining
            // up column for column.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6BAmountWithheldRecord>()
               .ForMember(d => d.PaymentsJudicial, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.PaymentsJudicial))
               .ForMember(d => d.DividendsWithhold15, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsWithhold15))
               .ForMember(d => d.DividendsSubjectPreferentialRateSpecialAct, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsSubjectPreferentialRateSpecialAct))
               .ForMember(d => d.CompensationPaidSport, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.CompensationPaidSport))
               .ForMember(d => d.Interest, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.InterestSection04))
               .ForMember(d => d.InterestSec931031, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.InterestSection05B))
               .ForMember(d => d.DividendsIndustrial, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsIndustrial))
               .ForMember(d => d.DividendsAct142017, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsAct142017))
               .ForMember(d => d.OtherPayments, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.OtherPayments));

            // Fifteen members come from the 6C view model's AmountPaid. Unlike the 6A and 6B maps,
            // Interest here reads a source member named Interest, not InterestSection04.
            // PaymentsForServicesRenderedOutsideOfPuertoRico and
            // OtherPaymentsNotSubjectWithholding appear only in this paid map and have no
            // counterpart in the withheld map below.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6CAmountPaidRecord>()
                .ForMember(d => d.SalariesWagesCompensations, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.SalariesWagesCompensations))
                .ForMember(d => d.ServicesRenderedIndependentContractors, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.ServicesRenderedIndependentContractors))
                .ForMember(d => d.CompensationPaidByIntlAsscFedSportTeam, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(d => d.SaleOfProperty, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.SaleOfProperty))
                .ForMember(d => d.Dividends, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends))
                .ForMember(d => d.Dividends10, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends10))
                .ForMember(d => d.Dividends15, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends15))
                .ForMember(d => d.Royalties, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Royalties))
                .ForMember(d => d.RoyaltiesGreater10Pct, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.RoyaltiesGreater10Pct))
                .ForMember(d => d.Interest, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Interest))
                .ForMember(d => d.Rents, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Rents))
                .ForMember(d => d.PublicShows, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.PublicShows))
                .ForMember(d => d.Others, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Others))
                .ForMember(d => d.PaymentsForServicesRenderedOutsideOfPuertoRico, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.PaymentsForServicesRenderedOutsideOfPuertoRico))
                .ForMember(d => d.OtherPaymentsNotSubjectWithholding, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.OtherPaymentsNotSubjectWithholding));

            // Mirrors the 6C paid map for its first thirteen members, reading AmountWithheld
            // instead. The last line pairs different names: ProfesionalAndAdvisorAct48 in the view
            // model feeds ProfessionalAssociationsFees in the record. Any destination member not
            // listed falls back to AutoMapper's own name matching against
            // IntermediateInformativeModel, not against the cast view model.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6CAmountWithheldRecord>()
                .ForMember(d => d.SalariesWagesCompensations, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.SalariesWagesCompensations))
                .ForMember(d => d.ServicesRenderedIndependentContractors, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.ServicesRenderedIndependentContractors))
                .ForMember(d => d.CompensationPaidByIntlAsscFedSportTeam, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(d => d.SaleOfProperty, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.SaleOfProperty))
                .ForMember(d => d.Dividends, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends))
                .ForMember(d => d.Dividends10, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends10))
                .ForMember(d => d.Dividends15, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends15))
                .ForMember(d => d.Royalties, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Royalties))
                .ForMember(d => d.RoyaltiesGreater10Pct, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.RoyaltiesGreater10Pct))
                .ForMember(d => d.Interest, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Interest))
                .ForMember(d => d.Rents, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Rents))
                .ForMember(d => d.PublicShows, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.PublicShows))
                .ForMember(d => d.Others, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Others))
                .ForMember(d => d.ProfessionalAssociationsFees, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.ProfesionalAndAdvisorAct48));

            // The 6D view model has no paid or withheld split, so these eight amounts are read
            // directly off the cast view model. Source and destination names match one for one
            // here.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6DRecord>()
                .ForMember(d => d.AccumulatedGain, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).AccumulatedGain))
                .ForMember(d => d.DistributionsAmountsSection1023_06j, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsAmountsSection1023_06j))
                .ForMember(d => d.CompensationInjuriesSection1031_01b, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).CompensationInjuriesSection1031_01b))
                .ForMember(d => d.DisabilityPensionAmount, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DisabilityPensionAmount))
                .ForMember(d => d.DistributionsNonDeductibleRetirementAccts, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsNonDeductibleRetirementAccts))
                .ForMember(d => d.RentResidentialProperty, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).RentResidentialProperty))
                .ForMember(d => d.InterestObligationsUSA, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsUSA))
                .ForMember(d => d.InterestObligationsPR, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsPR));
        }
    }
}
