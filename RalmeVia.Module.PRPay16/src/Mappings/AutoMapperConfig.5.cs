/*
 * Registers the AutoMapper maps that turn the module's intermediate models into the Main_Model,
 * Filer, Payer and Recipient models and the three I480 view models. Every map is added to the
 * static Mapper, so the configuration is shared process-wide and must be in place before any
 * Mapper.Map call on these type pairs. Most maps list only members that need a custom resolver or
 * a different source path, and any member they do not name is left to AutoMapper's name-matching
 * convention. The three informative maps read their figures from an object that already sits in
 * the source's Informative property, and copy its values into flat, numbered view-model
 * properties.
 */
using System.Linq.Expressions;
using AutoMapper;
using Newtonsoft.Json;
using RalmeVia.Module.PRPay16.Extensions;
using RalmeVia.Module.PRPay16.Helpers;
using RalmeVia.Module.PRPay16.Models;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Utils;

namespace RalmeVia.Module.PRPay16.Mappings
{
    /// <summary>
    /// Static holder for the mapping setup, with no state of its own beyond what it writes into the
    /// static Mapper.
    /// </summary>
    public static class AutoMapperConfig
    {
        /// <summary>
        /// Adds all maps in one pass and returns nothing, so callers run it at startup and then use
        /// Mapper.Map. The maps do not depend on each other, so their order inside the method does
        /// not change the result.
        /// </summary>
        public static void Config()
        {
            // Maps the multiple-filer source to Main_Model. FilerTelephone goes through the
            // Formats.STRING_PHONE resolver. TotalPayers and TotalRecords use the same expression,
            // so for one source they always get the same value. That expression passes
            // BodyRecordCount to Formats.STRING_IF.Data together with a flag that is true only
            // when Action is exactly "L". The string comparison is ordinal and case-sensitive, so
            // "l" or a null Action gives false.
            Mapper.CreateMap<IntermediateMultipleFilerModel, Main_Model>()
                .ForMember(o => o.FilerTelephone, s => s.ResolveUsing<IntermediateMultipleFilerModel, string>(Formats.STRING_PHONE))
                .ForMember(o => o.TotalPayers, s => s.ResolveUsing<IntermediateMultipleFilerModel, string>(i => Formats.STRING_IF.Data(i.BodyRecordCount, i.Action == "L")))
                .ForMember(o => o.TotalRecords, s => s.ResolveUsing<IntermediateMultipleFilerModel, string>(i => Formats.STRING_IF.Data(i.BodyRecordCount, i.Action == "L")));

            // Same three custom members as the multiple-filer map, applied to the certificates
            // source. Any change to the phone resolver or to the Action == "L" rule has to be
            // repeated in all three Main_Model maps to keep them in step.
            Mapper.CreateMap<IntermediateCertificatesModel, Main_Model>()
                .ForMember(o => o.FilerTelephone, s => s.ResolveUsing<IntermediateCertificatesModel, string>(Formats.STRING_PHONE))
                .ForMember(o => o.TotalPayers, s => s.ResolveUsing<IntermediateCertificatesModel, string>(i => Formats.STRING_IF.Data(i.BodyRecordCount, i.Action == "L")))
                .ForMember(o => o.TotalRecords, s => s.ResolveUsing<IntermediateCertificatesModel, string>(i => Formats.STRING_IF.Data(i.BodyRecordCount, i.Action == "L")));

            // Third Main_Model map, for the single-filer source, with the same phone resolver and
            // the same shared expression for both totals.
            Mapper.CreateMap<IntermediateFilerModel, Main_Model>()
                .ForMember(o => o.FilerTelephone, s => s.ResolveUsing<IntermediateFilerModel, string>(Formats.STRING_PHONE))
                .ForMember(o => o.TotalPayers, s => s.ResolveUsing<IntermediateFilerModel, string>(i => Formats.STRING_IF.Data(i.BodyRecordCount, i.Action == "L")))
                .ForMember(o => o.TotalRecords, s => s.ResolveUsing<IntermediateFilerModel, string>(i => Formats.STRING_IF.Data(i.BodyRecordCount, i.Action == "L")));
                
            // The Filer map customises only FilerTelephone through the shared phone resolver.
            // Every other Filer member is filled by matching names on IntermediateFilerModel.
            Mapper.CreateMap<IntermediateFilerModel, Filer>()
                .ForMember(o => o.FilerTelephone, s => s.ResolveUsing<IntermediateFilerModel, string>(Formats.STRING_PHONE));

            // PayerPhoneNumber and PayerIndividualTelephone both go through the same phone
            // resolver. StartYear and EndYear both come from Year.IfBlankDefault(2016), so a
            // mapped Payer always has the two years equal, with 2016 passed as the fallback
            // argument.
            Mapper.CreateMap<IntermediatePayerModel, Payer>()
                .ForMember(o => o.PayerPhoneNumber, s => s.ResolveUsing<IntermediatePayerModel, string>(Formats.STRING_PHONE))
                .ForMember(o => o.PayerIndividualTelephone, s => s.ResolveUsing<IntermediatePayerModel, string>(Formats.STRING_PHONE))
                .ForMember(o => o.StartYear, s => s.ResolveUsing<IntermediatePayerModel, int>(i => i.Year.IfBlankDefault(2016)))
                .ForMember(o => o.EndYear, s => s.ResolveUsing<IntermediatePayerModel, int>(i => i.Year.IfBlankDefault(2016)));

            // All three form columns receive the same JSON text, namely Informative serialized by
            // Newtonsoft.Json, whichever form type Informative holds. If Informative is null, each
            // column gets the literal text "null" rather than a null reference.
            Mapper.CreateMap<IntermediateRecipientModel, Recipient>()
                .ForMember(o => o.V480_6A, s => s.ResolveUsing<IntermediateRecipientModel, string>(i => JsonConvert.SerializeObject(i.Informative)))
                .ForMember(o => o.V480_6C, s => s.ResolveUsing<IntermediateRecipientModel, string>(i => JsonConvert.SerializeObject(i.Informative)))
                .ForMember(o => o.V480_6D, s => s.ResolveUsing<IntermediateRecipientModel, string>(i => JsonConvert.SerializeObject(i.Informative)));

            // Flattens an I480_6AB object held in Informative into numbered properties.
            // Informative must hold an I480_6ABViewModel at run time, or the cast fails while
            // mapping. Several categories feed two targets, in a short named series and again in
            // the 101–112 series. For example, if AmountPaid.Rents is 500, both AmountPaid_1 and
            // AmountPaid_101 become 500, and AmountPaid.Total fills both AmountPaid_Total and
            // AmountPaid_112. Withheld amounts come from the separate AmountWithheld object, and
            // its Total fills both AmountWithheld_Total and AmountWithheld_112.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6ABViewModel>()
                .ForMember(o => o.AmountPaid_1, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.Rents))
                .ForMember(o => o.AmountPaid_2, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.InterestNoWithholding))
                .ForMember(o => o.AmountPaid_3, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.DividendsNoWithholding))
                .ForMember(o => o.AmountPaid_6, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.CapitalGainDistributions))
                .ForMember(o => o.AmountPaid_7, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.OtherPayments))
                .ForMember(o => o.AmountPaid_9, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.GrossProceeds))
                .ForMember(o => o.AmountPaid_Total, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.Total))
                .ForMember(o => o.AmountWithheld_Total, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountWithheld.Total))
                .ForMember(o => o.AmountPaid_Individual, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.PaymentsIndividual))
                .ForMember(o => o.AmountPaid_Corporation, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.PaymentsCorporation))
                .ForMember(o => o.AmountPaid_Judicial, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.PaymentsJudicial))
                .ForMember(o => o.AmountPaid_Section10, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.Commissions))

                .ForMember(o => o.AmountPaid_101, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.Rents))
                .ForMember(o => o.AmountPaid_102, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.DividendsNoWithholding))
                .ForMember(o => o.AmountPaid_103, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.DividendsWithhold10))
                .ForMember(o => o.AmountPaid_104, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.DividendsWithhold15))
                .ForMember(o => o.AmountPaid_105, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.DividendsIndustrial))
                .ForMember(o => o.AmountPaid_106, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.InterestNoWithholding))
                .ForMember(o => o.AmountPaid_107, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.InterestSection04))
                .ForMember(o => o.AmountPaid_108, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.InterestSection05B))
                .ForMember(o => o.AmountPaid_109, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.CompensationPaidSport))
                .ForMember(o => o.AmountPaid_110, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.OtherPayments))
                .ForMember(o => o.AmountPaid_111, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.GrossProceeds))
                .ForMember(o => o.AmountPaid_112, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountPaid.Total))
                .ForMember(o => o.AmountWithheld_101, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountWithheld.PaymentsIndividual))
                .ForMember(o => o.AmountWithheld_102, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountWithheld.PaymentsCorporation))
                .ForMember(o => o.AmountWithheld_103, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountWithheld.PaymentsJudicial))
                .ForMember(o => o.AmountWithheld_104, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountWithheld.DividendsWithhold10))
                .ForMember(o => o.AmountWithheld_105, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountWithheld.DividendsWithhold15))
                .ForMember(o => o.AmountWithheld_106, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountWithheld.DividendsIndustrial))
                .ForMember(o => o.AmountWithheld_107, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountWithheld.InterestSection04))
                .ForMember(o => o.AmountWithheld_108, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountWithheld.InterestSection05B))
                .ForMember(o => o.AmountWithheld_109, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountWithheld.CompensationPaidSport))
                .ForMember(o => o.AmountWithheld_110, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountWithheld.OtherPayments))
                .ForMember(o => o.AmountWithheld_112, s => s.MapFrom(i => ((I480_6ABViewModel)i.Informative).AmountWithheld.Total));

            // Flattens an I480_6C object held in Informative, which must hold an I480_6CViewModel
            // at run time. Each income category is read once from AmountPaid and once from
            // AmountWithheld, so a category such as Royalties yields one paid and one withheld
            // property. For example, if AmountPaid.Interest is 1200 and AmountWithheld.Interest is
            // 120, AmountPaid_110 becomes 1200 and AmountWithheld_412 becomes 120. The target
            // numbers differ between the paid and withheld series, so when adding a category,
            // check both numbers against the form rather than assuming they line up.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6CViewModel>()
                .ForMember(o => o.AmountPaid_401, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.SalariesWagesCompensations))
                .ForMember(o => o.AmountPaid_402, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.ServicesRenderedIndependentContractors))
                .ForMember(o => o.AmountPaid_403, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(o => o.AmountPaid_104, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.SaleOfProperty))
                .ForMember(o => o.AmountPaid_105, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.Dividends))
                .ForMember(o => o.AmountPaid_106, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.Dividends10))
                .ForMember(o => o.AmountPaid_107, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.Dividends15))
                .ForMember(o => o.AmountPaid_108, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.Royalties))
                .ForMember(o => o.AmountPaid_109, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.RoyaltiesGreater10Pct))
                .ForMember(o => o.AmountPaid_110, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.Interest))
                .ForMember(o => o.AmountPaid_111, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.Rents))
                .ForMember(o => o.AmountPaid_112, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.PublicShows))
                .ForMember(o => o.AmountPaid_113, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountPaid.Others))
                .ForMember(o => o.AmountWithheld_403, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.SalariesWagesCompensations))
                .ForMember(o => o.AmountWithheld_404, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.ServicesRenderedIndependentContractors))
                .ForMember(o => o.AmountWithheld_405, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.CompensationPaidByIntlAsscFedSportTeam))
                .ForMember(o => o.AmountWithheld_406, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.SaleOfProperty))
                .ForMember(o => o.AmountWithheld_407, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.Dividends))
                .ForMember(o => o.AmountWithheld_408, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.Dividends10))
                .ForMember(o => o.AmountWithheld_409, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.Dividends15))
                .ForMember(o => o.AmountWithheld_410, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.Royalties))
                .ForMember(o => o.AmountWithheld_411, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.RoyaltiesGreater10Pct))
                .ForMember(o => o.AmountWithheld_412, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.Interest))
                .ForMember(o => o.AmountWithheld_413, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.Rents))
                .ForMember(o => o.AmountWithheld_414, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.PublicShows))
                .ForMember(o => o.AmountWithheld_415, s => s.MapFrom(i => ((I480_6CViewModel)i.Informative).AmountWithheld.Others));

            // Unlike the 6AB and 6C maps, the 6D amounts are read directly from properties of the
            // informative object instead of from nested AmountPaid or AmountWithheld objects, so
            // there are no withheld figures here. Informative must hold an I480_6DViewModel at run
            // time. BeneficiaryOwner is filled from AccumulatedGain, and AmountPaid_201 through
            // AmountPaid_210 each take one named income field.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6DViewModel>()
                .ForMember(o => o.BeneficiaryOwner, s => s.MapFrom(i => ((I480_6DViewModel)i.Informative).AccumulatedGain))
                .ForMember(o => o.AmountPaid_201, s => s.MapFrom(i => ((I480_6DViewModel)i.Informative).DistributionsAmountsSection1023_06j))
                .ForMember(o => o.AmountPaid_202, s => s.MapFrom(i => ((I480_6DViewModel)i.Informative).CompensationInjuriesSection1031_01b))
                .ForMember(o => o.AmountPaid_203, s => s.MapFrom(i => ((I480_6DViewModel)i.Informative).DistributionsNonDeductibleRetirementAccts))
                .ForMember(o => o.AmountPaid_204, s => s.MapFrom(i => ((I480_6DViewModel)i.Informative).CompensationLiquidationCloseBusinessAct80_May30_1976))
                .ForMember(o => o.AmountPaid_205, s => s.MapFrom(i => ((I480_6DViewModel)i.Informative).RentResidentialProperty))
                .ForMember(o => o.AmountPaid_206, s => s.MapFrom(i => ((I480_6DViewModel)i.Informative).InterestObligationsUSA))
                .ForMember(o => o.AmountPaid_207, s => s.MapFrom(i => ((I480_6DViewModel)i.Informative).InterestObligationsPR))
                .ForMember(o => o.AmountPaid_208, s => s.MapFrom(i => ((I480_6DViewModel)i.Informative).InterestMortgage))
                .ForMember(o => o.AmountPaid_209, s => s.MapFrom(i => ((I480_6DViewModel)i.Informative).OtherInterest))
                .ForMember(o => o.AmountPaid_210, s => s.MapFrom(i => ((I480_6DViewModel)i.Informative).DividendsCooperative));
        }
    }
}
