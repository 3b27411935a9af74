/*
 * Registers four AutoMapper maps from IntermediateInformativeModel, whose Informative member
 * carries the form data, onto a view model and two flat amount models. Apart from Employer and
 * Taxpayer, every explicitly configured member casts Informative to I480_6ABViewModel and reads
 * its AmountPaid or AmountWithheld. A non-null Informative of any other type makes that explicit
 * cast throw. The maps go into AutoMapper's static Mapper configuration, so CommonConfig has to
 * run before any Mapper.Map call between these type pairs. AmountPaidModel is filled from
 * AmountPaid only, while AmountWithheldModel takes each member from either AmountWithheld or
 * AmountPaid.
 */
using RalmeVia.Module.PRPay18.Models;
using AutoMapper;
using RalmeVia.Data.Contexts;

namespace RalmeVia.Module.PRPay18.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// Only registers maps and returns nothing. The MapFrom lambdas are not evaluated here but
        /// each time Mapper.Map runs them, so a failed cast or a missing nested object shows up at
        /// mapping time, not when this method is called.
        /// </summary>
        public static void CommonConfig()
        {

            #region RetentionInformativeModel/AnnualIntermediateViewModel

            // Employer and Taxpayer are read from Informative without a cast, so those two resolve
            // for any Informative type. Destination members not named in this chain fall back to
            // AutoMapper's name matching against IntermediateInformativeModel itself, not against
            // Informative.
            Mapper.CreateMap<IntermediateInformativeModel, AnnualIntermediateViewModel>()
                .ForMember(o => o.Employer, s =>
                {
                    s.MapFrom(o => o.Informative.Employer);
                })
                .ForMember(o => o.Taxpayer, s =>
                {
                    s.MapFrom(o => o.Informative.Taxpayer);
                })
                .ForMember(o => o.AmountPaid, s =>
                {
                    // The cast is needed because AmountPaid and AmountWithheld are read through
                    // the I480_6ABViewModel type, not through the declared type of Informative.
                    s.MapFrom(o => ((I480_6ABViewModel) o.Informative).AmountPaid);
                })
                .ForMember(o => o.AmountWithheld, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld);
                });

            // Maps the same two amount members as the map above, but onto I480_6ABViewModel
            // itself. Its other members are left to name matching against the wrapper, so nothing
            // else is pulled out of Informative here.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6ABViewModel>()
                .ForMember(o => o.AmountPaid, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid);
                })
                .ForMember(o => o.AmountWithheld, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld);
                });

            // Lifts each AmountPaid member one level up onto a flat model. For example, a source
            // whose Informative.AmountPaid.Rents is 500 produces a destination Rents of 500, and
            // every member below works the same way.
            Mapper.CreateMap<IntermediateInformativeModel, AmountPaidModel>()
                .ForMember(o => o.Rents, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.Rents);
                })
                .ForMember(o => o.DividendsNoWithholding, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DividendsNoWithholding);
                })
                .ForMember(o => o.CapitalGainDistributions, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.CapitalGainDistributions);
                })
                .ForMember(o => o.DebtDischarge, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DebtDischarge);
                })
                .ForMember(o => o.DividendsAct142017, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DividendsAct142017);
                })
                .ForMember(o => o.OtherPayments, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.OtherPayments);
                })
                .ForMember(o => o.GrossProceeds, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.GrossProceeds);
                })
                .ForMember(o => o.Total, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.Total);
                })
                .ForMember(o => o.PaymentsJudicial, s =>
                {
                    // This destination member is configured again further down with the same
                    // source expression.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.PaymentsJudicial);
                })
                .ForMember(o => o.DividendsWithhold10, s =>
                {
                    // The withholding-rate dividend members and the ones that follow still read
                    // AmountPaid in this map, not AmountWithheld.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DividendsWithhold10);
                })
                .ForMember(o => o.DividendsWithhold15, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DividendsWithhold15);
                })
                .ForMember(o => o.DividendsIndustrial, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DividendsIndustrial);
                })
                .ForMember(o => o.InterestSection04, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.InterestSection04);
                })
                .ForMember(o => o.InterestSection05B, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.InterestSection05B);
                })
                .ForMember(o => o.CompensationPaidSport, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.CompensationPaidSport);
                })
                .ForMember(o => o.InsurancePremiumsPaid, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.InsurancePremiumsPaid);
                })
                .ForMember(o => o.TelecommunicationServicesPaid, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.TelecommunicationServicesPaid);
                })
                .ForMember(o => o.AdvertisingPaid, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.AdvertisingPaid);
                })
                .ForMember(o => o.PaymentsInternetCableSatelliteTelevision, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.PaymentsInternetCableSatelliteTelevision);
                })
                .ForMember(o => o.Royalties, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.Royalties);
                })
                .ForMember(o => o.ReimbursedExpenses, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.ReimbursedExpenses);
                })
                .ForMember(o => o.ResponsibilityPaymentHealthProviders, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.ResponsibilityPaymentHealthProviders);
                })
                .ForMember(o => o.PaymentsIndividual, s =>
                {
                    // The following members also read from AmountPaid.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.PaymentsIndividual);
                })
                .ForMember(o => o.PaymentsCorporation, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.PaymentsCorporation);
                })
                .ForMember(o => o.PaymentsJudicial, s =>
                {
                    // As the later of the two PaymentsJudicial entries, this MapFrom is the one
                    // AutoMapper keeps. Both expressions are identical, so the mapped value is the
                    // same either way.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.PaymentsJudicial);
                });

            // Flattens withheld amounts onto AmountWithheldModel. It draws on
            // both AmountWithheld and AmountPaid of the same source.
            Mapper.CreateMap<IntermediateInformativeModel, AmountWithheldModel>()
                .ForMember(o => o.DividendsWithhold10, s =>
                {
                    // These first entries copy AmountWithheld members one to one. For example, an
                    // AmountWithheld.DividendsWithhold10 of 30 becomes a destination
                    // DividendsWithhold10 of 30.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.DividendsWithhold10);
                })
                .ForMember(o => o.DividendsWithhold15, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.DividendsWithhold15);
                })
                .ForMember(o => o.DividendsIndustrial, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.DividendsIndustrial);
                })
                .ForMember(o => o.InterestSection04, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.InterestSection04);
                })
                .ForMember(o => o.InterestSection05B, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.InterestSection05B);
                })
                .ForMember(o => o.CompensationPaidSport, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.CompensationPaidSport);
                })
                .ForMember(o => o.DividendsAct142017, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.DividendsAct142017);
                })
                .ForMember(o => o.OtherPayments, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.OtherPayments);
                })
                .ForMember(o => o.SpecialContributionProfessionalAdvisoryAct482013, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013);
                })
                .ForMember(o => o.Total, s =>
                {
                    // This first Total entry is replaced by two later ForMember calls on the same
                    // member. Check the last entry in the chain for the source that is actually
                    // used.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.Total);
                })
                .ForMember(o => o.PaymentsIndividual, s =>
                {
                    // From here on, the members that AmountWithheld does not hold read from
                    // AmountPaid even though the destination is the withheld model.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.PaymentsIndividual);
                })
                .ForMember(o => o.PaymentsCorporation, s =>
                {
                    // PaymentsCorporation, like PaymentsIndividual just above it, reads
                    // AmountWithheld.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.PaymentsCorporation);
                })
                .ForMember(o => o.Commissions, s =>
                {
                    // Commissions and Rents come from AmountPaid, so the withheld model holds paid
                    // amounts for these two members.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.Commissions);
                })
                .ForMember(o => o.Rents, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.Rents);
                })
                .ForMember(o => o.InterestSection04, s =>
                {
                    // InterestSection04 and InterestSection05B were already configured above with
                    // the same AmountWithheld expressions. Repeating them here leaves the mapped
                    // values unchanged.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.InterestSection04);
                })
                .ForMember(o => o.InterestSection05B, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.InterestSection05B);
                })
                .ForMember(o => o.DividendsNoWithholding, s =>
                {
                    // Dividends without withholding and capital gain distributions are taken from
                    // AmountPaid.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.DividendsNoWithholding);
                })
                .ForMember(o => o.CapitalGainDistributions, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.CapitalGainDistributions);
                })
                .ForMember(o => o.OtherPayments, s =>
                {
                    // This second OtherPayments entry has the same AmountWithheld source as the
                    // first, so the result does not change.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.OtherPayments);
                })
                .ForMember(o => o.GrossProceeds, s =>
                {
                    // GrossProceeds, like the insurance, telecommunication, advertising and
                    // television members that follow, reads AmountPaid.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.GrossProceeds);
                })
                .ForMember(o => o.InsurancePremiumsPaid, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.InsurancePremiumsPaid);
                })
                .ForMember(o => o.TelecommunicationServicesPaid, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.TelecommunicationServicesPaid);
                })
                .ForMember(o => o.AdvertisingPaid, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.AdvertisingPaid);
                })
                .ForMember(o => o.PaymentsInternetCableSatelliteTelevision, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.PaymentsInternetCableSatelliteTelevision);
                })
                .ForMember(o => o.Royalties, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.Royalties);
                })
                .ForMember(o => o.SpecialContributionProfessionalAdvisoryAct482013, s =>
                {
                    // This repeats the earlier SpecialContributionProfessionalAdvisoryAct482013
                    // entry with the same AmountWithheld source, so the result is unchanged.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.SpecialContributionProfessionalAdvisoryAct482013);
                })
                .ForMember(o => o.ReimbursedExpenses, s =>
                {
                    // ReimbursedExpenses and ResponsibilityPaymentHealthProviders are taken from
                    // AmountPaid.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.ReimbursedExpenses);
                })
                .ForMember(o => o.ResponsibilityPaymentHealthProviders, s =>
                {
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.ResponsibilityPaymentHealthProviders);
                })
                .ForMember(o => o.Total, s =>
                {
                    // A later ForMember on the same member replaces an earlier MapFrom. This
                    // AmountPaid.Total is therefore itself replaced by the next entry and never
                    // reaches the destination.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountPaid.Total);
                })
                .ForMember(o => o.Total, s =>
                {
                    // This is the last Total entry and the one AutoMapper keeps. With
                    // AmountPaid.Total at 1000 and AmountWithheld.Total at 150, the mapped
                    // AmountWithheldModel.Total is 150. Removing this entry, or moving it above
                    // the AmountPaid one, would make Total carry the paid figure instead.
                    s.MapFrom(o => ((I480_6ABViewModel)o.Informative).AmountWithheld.Total);
                });
            #endregion RetentionInformativeModel/AnnualIntermediateViewModel
        }
    }
}
