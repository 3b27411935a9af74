/*
 * Builds the static AutoMapper configuration that turns a shared IntermediateInformativeModel into
 * the screen model for form 480.6A|B, 480.6C or 480.6D. Each map reads the record's Informative
 * object by casting it to the same view model type being produced. It then lifts nested values,
 * such as those under AmountPaid and AmountWithheld, into flat destination members. Configure owns
 * the whole Mapper.Initialize call, and Initialize replaces whatever configuration was there. So
 * the export map that Map, in the other part of this class, adds with Mapper.CreateMap is kept
 * only when Map runs after Configure. Callers must pick the map whose type matches the record's
 * form.
 */
using AutoMapper;
using RalmeVia.Module.PRPay15.Models;
namespace RalmeVia.Module.PRPay15.Mappings
{
    /// <summary>
    /// All mappings here go from the shared intermediate record into the per-form screen models.
    /// There is no reverse map, so edited values are not copied back into the intermediate record
    /// by this configuration.
    /// </summary>
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// Call this once at startup, before any Mapper.Map call, because the static Mapper has no
        /// maps until Initialize runs.
        /// </summary>
        public static void Configure()
        {
            // Mapper.Initialize replaces the whole static mapping configuration each time it runs,
            // so every map the application needs must be declared inside this one call. A second
            // call elsewhere, or calling Configure again with a different setup, would discard
            // these maps.
            Mapper.Initialize(cfg =>
            {
                #region ViewModelToModel Mappings

                #region 480.6A|B
                // The record's Informative must already be an I480_6ABViewModel; for any other
                // form the hard cast throws InvalidCastException rather than leaving members
                // empty. Some paid amounts land in two destinations: GrossProceeds and
                // GrossProceeds_480_6A both read AmountPaid.GrossProceeds, and Total and
                // Total_480_6A both read AmountPaid.Total, so a record whose paid total is 1500
                // shows 1500 in each. Withheld members read AmountWithheld under the same category
                // names, so PaymentsIndividualWithheld reads AmountWithheld.PaymentsIndividual and
                // TotalWhitheld reads AmountWithheld.Total. Commissions_480_6A, Rents_480_6A,
                // DividendsNoWithholding and InterestNoWithholding have no withheld partner here.
                cfg.CreateMap<IntermediateInformativeModel, I480_6ABViewModel>()
                .ForMember(dest => dest.OtherPayments,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.OtherPayments))
                .ForMember(dest => dest.GrossProceeds,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.GrossProceeds))
                .ForMember(dest => dest.Total,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.Total))
                .ForMember(dest => dest.TotalWhitheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.Total))

                .ForMember(dest => dest.PaymentsIndividual_480_6A,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.PaymentsIndividual))
                .ForMember(dest => dest.PaymentsCorporation_480_6A,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.PaymentsCorporation))
                .ForMember(dest => dest.PaymentsJudicial_480_6A,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.PaymentsJudicial))
                .ForMember(dest => dest.Commissions_480_6A,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.Commissions))
                .ForMember(dest => dest.Rents_480_6A,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.Rents))
                .ForMember(dest => dest.DividendsNoWithholding,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.DividendsNoWithholding))
                .ForMember(dest => dest.DividendsWithhold10,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.DividendsWithhold10))
                .ForMember(dest => dest.DividendsWithhold15,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.DividendsWithhold15))
                .ForMember(dest => dest.DividendsIndustrial,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.DividendsIndustrial))
                .ForMember(dest => dest.InterestNoWithholding,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.InterestNoWithholding))
                .ForMember(dest => dest.InterestSection04,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.InterestSection04))
                .ForMember(dest => dest.InterestSection05B,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.InterestSection05B))
                .ForMember(dest => dest.PartnershipsDistribution,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.PartnershipDistributions))
                .ForMember(dest => dest.CompensationSport,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.CompensationPaidSport))
                .ForMember(dest => dest.OtherPayments,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.OtherPayments))

                .ForMember(dest => dest.GrossProceeds_480_6A,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.GrossProceeds))
                .ForMember(dest => dest.Total_480_6A,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountPaid.Total))

                .ForMember(dest => dest.PaymentsIndividualWithheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.PaymentsIndividual))
                .ForMember(dest => dest.PaymentsCorporationWithheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.PaymentsCorporation))
                .ForMember(dest => dest.PaymentsJudicialWithheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.PaymentsJudicial))
                .ForMember(dest => dest.DividendsWithhold10Withheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.DividendsWithhold10))
                .ForMember(dest => dest.DividendsWithhold15Withheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.DividendsWithhold15))
                .ForMember(dest => dest.DividendsIndustrialWithheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.DividendsIndustrial))
                .ForMember(dest => dest.InterestSection04Withheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.InterestSection04))
                .ForMember(dest => dest.InterestSection05BWithheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.InterestSection05B))
                .ForMember(dest => dest.PartnershipsDistributionWithheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.PartnershipDistributions))
                .ForMember(dest => dest.CompensationSportWithheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.CompensationPaidSport))
                .ForMember(dest => dest.OtherPaymentsWithheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.OtherPayments))
                .ForMember(dest => dest.TotalWhitheld,
                    o => o.MapFrom(s => ((I480_6ABViewModel)s.Informative).AmountWithheld.Total))
                ;
                #endregion

                #region 480.6C
                // The same pattern applies to form 480.6C. Every member casts Informative to
                // I480_6CViewModel, so the source record must hold a 480.6C model or a cast
                // exception is thrown. Each of the thirteen paid categories from AmountPaid has a
                // matching member with a "Withheld" suffix that is filled from AmountWithheld. No
                // total is mapped for this form, so any total shown on the screen must be produced
                // somewhere else.
                cfg.CreateMap<IntermediateInformativeModel, I480_6CViewModel>()
                	.ForMember(dest => dest.SalariesWagesCompensations,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.SalariesWagesCompensations))
                	.ForMember(dest => dest.CompensationPaidByIntlAsscFedSportTeam,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.CompensationPaidByIntlAsscFedSportTeam))
                	.ForMember(dest => dest.SaleOfProperty,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.SaleOfProperty))
                	.ForMember(dest => dest.Dividends,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends))
                	.ForMember(dest => dest.Dividends10,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends10))
                    .ForMember(dest => dest.Dividends15,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends15))
                	.ForMember(dest => dest.Royalties,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Royalties))
                	.ForMember(dest => dest.RoyaltiesGreater10Pct,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.RoyaltiesGreater10Pct))
                	.ForMember(dest => dest.Interest,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Interest))
                	.ForMember(dest => dest.Rents,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Rents))
                	.ForMember(dest => dest.PublicShows,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.PublicShows))
                	.ForMember(dest => dest.PartnershipsDistributions,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.PartnershipsDistributions))
                	.ForMember(dest => dest.Others,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Others))
                    .ForMember(dest => dest.SalariesWagesCompensationsWithheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.SalariesWagesCompensations))
                    .ForMember(dest => dest.CompensationPaidByIntlAsscFedSportTeamWithheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.CompensationPaidByIntlAsscFedSportTeam))
                    .ForMember(dest => dest.SaleOfPropertyWithheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.SaleOfProperty))
                    .ForMember(dest => dest.DividendsWithheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends))
                    .ForMember(dest => dest.Dividends10Withheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends10))
                    .ForMember(dest => dest.Dividends15Withheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends15))
                    .ForMember(dest => dest.RoyaltiesWithheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Royalties))
                    .ForMember(dest => dest.RoyaltiesGreater10PctWithheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.RoyaltiesGreater10Pct))
                    .ForMember(dest => dest.InterestWithheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Interest))
                    .ForMember(dest => dest.RentsWithheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Rents))
                    .ForMember(dest => dest.PublicShowsWithheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.PublicShows))
                    .ForMember(dest => dest.PartnershipsDistributionsWithheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.PartnershipsDistributions))
                    .ForMember(dest => dest.OthersWithheld,
                        o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Others))
                ;
                #endregion

                #region 480.6D
                // Unlike the other two forms, 480.6D members are copied straight from the
                // informative object, with no AmountPaid or AmountWithheld split, so each
                // destination gets one value per concept and there are no withheld counterparts.
                // The cast to I480_6DViewModel fails with an InvalidCastException if Informative
                // holds another form type, so callers must pick the map that matches the record's
                // form.
                cfg.CreateMap<IntermediateInformativeModel, I480_6DViewModel>()
                	.ForMember(dest => dest.AccumulatedGain,
                        o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).AccumulatedGain))
                	.ForMember(dest => dest.DistributionsAmountsSection1023_06j,
                        o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsAmountsSection1023_06j))
                	.ForMember(dest => dest.CompensationInjuriesSection1031_01b,
                        o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).CompensationInjuriesSection1031_01b))
                	.ForMember(dest => dest.DistributionsNonDeductibleRetirementAccts,
                        o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsNonDeductibleRetirementAccts))
                	.ForMember(dest => dest.CompensationLiquidationCloseBusinessAct80_May30_1976,
                        o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).CompensationLiquidationCloseBusinessAct80_May30_1976))
                	.ForMember(dest => dest.RentResidentialProperty,
                        o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).RentResidentialProperty))
                	.ForMember(dest => dest.InterestObligationsUSA,
                        o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsUSA))
                	.ForMember(dest => dest.InterestObligationsPR,
                        o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsPR))
                	.ForMember(dest => dest.InterestMortgage,
                        o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestMortgage))
                    .ForMember(dest => dest.OtherInterest,
                        o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherInterest))
                    .ForMember(dest => dest.DividendsLimitedDividends,
                        o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsLimitedDividends))
                	.ForMember(dest => dest.DividendsCooperative,
                        o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsCooperative))
                ;
                #endregion

                #endregion

            });
        }
    }
}
