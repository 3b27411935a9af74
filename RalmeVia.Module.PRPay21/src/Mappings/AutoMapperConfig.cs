/*
 * Configures AutoMapper so that destination members are filled from the 480.6A, 480.6B, 480.6C and
 * 480.6D informative view models carried by an IntermediateInformativeModel, with one helper per
 * source value. Each helper casts the model's Informative property to one concrete view model type
 * and reads one value from it. For 6A, 6B and 6C that value sits in the AmountPaid or
 * AmountWithheld group; for 6D it is a property of the view model itself. A helper only registers
 * a source expression, and the lambda runs later, when a map that uses the helper executes. The
 * cast therefore succeeds only if Informative holds the view model named in the helper. The
 * helpers hold no state, and none depends on another having been applied first.
 */
using AutoMapper;
using NLog;

using RalmeVia.Config.Module;
using RalmeVia.Module.PRPay21.InformativeValidationSchemes;
using RalmeVia.Module.PRPay20;
using RalmeVia.Module.PRPay20.ViewModels;
using RalmeVia.Module.PRPay21.Models;
using RalmeVia.Module.PRPay21.Models.Files;
using RalmeVia.Module.PRPay21.Models.I480;
using RalmeVia.Module.PRPay21.Models.I480._1;
using RalmeVia.Module.PRPay21.Models.I499R2;
using RalmeVia.Module.PRPay21.Models.I480_7;
using RalmeVia.Module.PRPay21.Models.I499R4;
using RalmeVia.Module.PRPay21.Models.I499R5;
using RalmeVia.Module.PRPay21.Models.I480_7D;
using RalmeVia.Module.PRPay21.ViewModels.AgentViewModel;
using RalmeVia.Module.PRPay21.Models.DTradeSale;
using RalmeVia.Module.PRPay21.Models.IDTradeSale;
using RalmeVia.Module.PRPay21.Models.DTradeSaleClaim;
using RalmeVia.Module.PRPay21.Models.IDTradeSaleClaim;
using RalmeVia.Module.PRPay21.Models.SamplerForm;
using RalmeVia.Module.PRPay21.Models.SamplerFormClaim;
using RalmeVia.Module.PRPay21.Models.ISamplerForm;
using RalmeVia.Module.PRPay21.Models.I480._6A;
using RalmeVia.Module.PRPay21.Models.I480._6B;
using RalmeVia.Module.PRPay21.Models.I480._6C;
using RalmeVia.Module.PRPay21.Models.I480._6D;
using RalmeVia.Module.PRPay21.Models.IDTradeSale.Reports.Informative;
using RalmeVia.Module.PRPay21.Models.IDTradeSaleClaim.Reports.Informative;
using RalmeVia.Module.PRPay21.Models.ISamplerForm.Reports.Informative;

namespace RalmeVia.Module.PRPay21.Mappings
{
    public static partial class AutoMapperConfig
    {
        // 480.6A - amounts paid
        private static void Map6AAmountPaidInterestSection04(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // The explicit cast sits inside the mapping expression. A model whose Informative is
            // not an I480_6AViewModel fails when AutoMapper evaluates the member, not when this
            // helper configures it. The value is handed over unchanged, and any conversion to the
            // destination member's type is left to AutoMapper.
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.InterestSection04);
        }

        /// <summary>
        /// 6B also has an InterestSection05B field under the same name. The form letter in the
        /// helper name is what decides which view model type the cast expects, so pick the helper
        /// matching the model's form.
        /// </summary>
        private static void Map6AAmountPaidInterestSection05B(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Reads the paid-side value only; no helper in this class reads a withheld
            // InterestSection05B for 6A.
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.InterestSection05B);
        }

        /// <summary>
        /// Of all the helpers here, this is the only one that reads OtherInterests.
        /// </summary>
        private static void Map6AAmountPaidOtherInterests(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Like every 6A helper, this reads from AmountPaid; no 6A helper reads an
            // AmountWithheld group.
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.OtherInterests);
        }

        /// <summary>
        /// Maps the 6A dividends kept apart under DividendsNoWithholding. No 6B or 6C helper reads
        /// a field with this name.
        /// </summary>
        private static void Map6AAmountPaidDividendsNoWithholding(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.DividendsNoWithholding);
        }

        /// <summary>
        /// Capital gain distributions are read only from the 6A paid group in this class.
        /// </summary>
        private static void Map6AAmountPaidCapitalGainDistributions(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.CapitalGainDistributions);
        }

        /// <summary>
        /// DebtDischarge is another 6A-only paid value.
        /// </summary>
        private static void Map6AAmountPaidDebtDischarge(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.DebtDischarge);
        }

        /// <summary>
        /// 6C has its own Royalties field, read by Map6CAmountPaidRoyalties. The two helpers differ
        /// only in the view model type the cast targets, so swapping them breaks the cast at map
        /// time.
        /// </summary>
        private static void Map6AAmountPaidRoyalties(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.Royalties);
        }

        /// <summary>
        /// The long property name is used exactly as the view model declares it. Renaming the
        /// property means changing this expression too.
        /// </summary>
        private static void Map6AAmountPaidPaymentsVirtualTechnologyToolsOtherSubscriptions(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.PaymentsVirtualTechnologyToolsOtherSubscriptions);
        }

        /// <summary>
        /// Maps fees recorded for professional associations on the 6A form.
        /// </summary>
        private static void Map6AAmountPaidProfessionalAssociationsFees(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.ProfessionalAssociationsFees);
        }

        /// <summary>
        /// Homeowners association fees are a separate 6A field from ProfessionalAssociationsFees;
        /// each needs its own destination member.
        /// </summary>
        private static void Map6AAmountPaidHomeownersAssociationsFeesPaid(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.HomeownersAssociationsFeesPaid);
        }

        /// <summary>
        /// 6B also reads a field named OtherPayments, from both its paid and withheld groups. This
        /// one reads the 6A paid group only.
        /// </summary>
        private static void Map6AAmountPaidOtherPayments(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.OtherPayments);
        }

        /// <summary>
        /// GrossProceeds is read only for 6A among these helpers.
        /// </summary>
        private static void Map6AAmountPaidGrossProceeds(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.GrossProceeds);
        }

        /// <summary>
        /// The destination receives whatever the view model's Total yields. This helper does no
        /// summing of the other 6A paid fields itself.
        /// </summary>
        private static void Map6AAmountPaidTotal(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // If Total and the individual paid fields are mapped together, they come from separate
            // properties, and nothing here checks that they agree.
            o.MapFrom(s => ((I480_6AViewModel)s.Informative).AmountPaid.Total);
        }

        // 480.6B - amounts paid
        private static void Map6BAmountPaidPaymentsJudicial(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Every 6B field has two helpers, one reading AmountPaid here and one reading
            // AmountWithheld below, with the same field name. The paid and withheld columns for a
            // field therefore map to separate destination members.
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.PaymentsJudicial);
        }

        /// <summary>
        /// The 15 in the name belongs to the property name and is not used as a number by this
        /// code.
        /// </summary>
        private static void Map6BAmountPaidDividendsWithhold15(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsWithhold15);
        }

        /// <summary>
        /// Reads the paid amount for dividends subject to the preferential-rate special act field
        /// of the 6B model.
        /// </summary>
        private static void Map6BAmountPaidDividendsSubjectPreferentialRateSpecialAct(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsSubjectPreferentialRateSpecialAct);
        }

        /// <summary>
        /// Sport compensation on 6B is a different property from 6C's
        /// CompensationPaidByIntlAsscFedSportTeam, and each has its own helper.
        /// </summary>
        private static void Map6BAmountPaidCompensationPaidSport(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.CompensationPaidSport);
        }

        /// <summary>
        /// Same field name as Map6AAmountPaidInterestSection04, but cast to I480_6BViewModel.
        /// </summary>
        private static void Map6BAmountPaidInterestSection04(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.InterestSection04);
        }

        private static void Map6BAmountPaidInterestSection05B(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.InterestSection05B);
        }

        /// <summary>
        /// DividendsIndustrial appears only on 6B, in both the paid and withheld groups.
        /// </summary>
        private static void Map6BAmountPaidDividendsIndustrial(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsIndustrial);
        }

        /// <summary>
        /// The Act142017 suffix is part of the view model's property name and is used as it stands.
        /// </summary>
        private static void Map6BAmountPaidDividendsAct142017(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.DividendsAct142017);
        }

        /// <summary>
        /// Last of the 6B paid helpers; its withheld twin is Map6BAmountWithheldOtherPayments.
        /// </summary>
        private static void Map6BAmountPaidOtherPayments(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountPaid.OtherPayments);
        }

        // 480.6B - amounts withheld
        private static void Map6BAmountWithheldPaymentsJudicial(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld twin of Map6BAmountPaidPaymentsJudicial. The cast is the same, but the
            // value comes from the AmountWithheld group.
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.PaymentsJudicial);
        }

        private static void Map6BAmountWithheldDividendsWithhold15(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Reads the withheld amount paired with Map6BAmountPaidDividendsWithhold15.
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsWithhold15);
        }

        private static void Map6BAmountWithheldDividendsSubjectPreferentialRateSpecialAct(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld side of the preferential-rate special act dividends field.
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsSubjectPreferentialRateSpecialAct);
        }

        private static void Map6BAmountWithheldCompensationPaidSport(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld side of CompensationPaidSport on 6B.
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.CompensationPaidSport);
        }

        private static void Map6BAmountWithheldInterestSection04(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld amount for InterestSection04. Only 6B has a withheld helper for this field;
            // 6A maps the paid side alone.
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.InterestSection04);
        }

        private static void Map6BAmountWithheldInterestSection05B(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld amount for InterestSection05B, again only on 6B.
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.InterestSection05B);
        }

        private static void Map6BAmountWithheldDividendsIndustrial(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld side of DividendsIndustrial.
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsIndustrial);
        }

        private static void Map6BAmountWithheldDividendsAct142017(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld side of DividendsAct142017.
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.DividendsAct142017);
        }

        private static void Map6BAmountWithheldOtherPayments(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Last 6B withheld helper, paired with Map6BAmountPaidOtherPayments.
            o.MapFrom(s => ((I480_6BViewModel)s.Informative).AmountWithheld.OtherPayments);
        }

        // 480.6C - amounts paid
        private static void Map6CAmountPaidSalariesWagesCompensations(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // 6C paid and withheld groups mostly share field names, but not completely. Only the
            // paid group has PaymentsForServicesRenderedOutsideOfPuertoRico and
            // OtherPaymentsNotSubjectWithholding, and only the withheld group has
            // ProfesionalAndAdvisorAct48.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.SalariesWagesCompensations);
        }

        private static void Map6CAmountPaidServicesRenderedIndependentContractors(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Paid amount for services rendered by independent contractors on 6C.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.ServicesRenderedIndependentContractors);
        }

        private static void Map6CAmountPaidCompensationPaidByIntlAsscFedSportTeam(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // The abbreviated property name is used as the view model declares it.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.CompensationPaidByIntlAsscFedSportTeam);
        }

        private static void Map6CAmountPaidSaleOfProperty(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Paid amount for the 6C sale-of-property field.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.SaleOfProperty);
        }

        private static void Map6CAmountPaidDividends(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Dividends, Dividends10 and Dividends15 are three separate source properties. Each
            // helper maps exactly one of them and never combines them.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends);
        }

        private static void Map6CAmountPaidDividends10(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // The digits are part of the property name; this helper does not compute any
            // percentage.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends10);
        }

        private static void Map6CAmountPaidDividends15(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Maps Dividends15 only, independent of Dividends and Dividends10.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Dividends15);
        }

        private static void Map6CAmountPaidRoyalties(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Cast target is I480_6CViewModel, unlike the 6A Royalties helper.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Royalties);
        }

        private static void Map6CAmountPaidRoyaltiesGreater10Pct(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // RoyaltiesGreater10Pct is a separate property from Royalties, and the helper does no
            // threshold check of its own.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.RoyaltiesGreater10Pct);
        }

        private static void Map6CAmountPaidInterest(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Paid interest on the 6C form.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Interest);
        }

        private static void Map6CAmountPaidRents(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Paid rents on the 6C form.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Rents);
        }

        private static void Map6CAmountPaidPublicShows(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Paid amount for public shows on the 6C form.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.PublicShows);
        }

        private static void Map6CAmountPaidOthers(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Others here is a 6C field, distinct from the 6A and 6B OtherPayments fields.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.Others);
        }

        private static void Map6CAmountPaidPaymentsForServicesRenderedOutsideOfPuertoRico(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Paid-only field: no AmountWithheld helper reads this property, so a withheld column
            // for it has no source in this class.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.PaymentsForServicesRenderedOutsideOfPuertoRico);
        }

        private static void Map6CAmountPaidOtherPaymentsNotSubjectWithholding(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Also paid-only. Its name marks payments outside withholding, and no withheld helper
            // reads it.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountPaid.OtherPaymentsNotSubjectWithholding);
        }

        // 480.6C - amounts withheld
        private static void Map6CAmountWithheldSalariesWagesCompensations(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Start of the 6C withheld helpers. Each reads the AmountWithheld group of the same
            // I480_6CViewModel.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.SalariesWagesCompensations);
        }

        private static void Map6CAmountWithheldServicesRenderedIndependentContractors(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld twin of Map6CAmountPaidServicesRenderedIndependentContractors.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.ServicesRenderedIndependentContractors);
        }

        private static void Map6CAmountWithheldCompensationPaidByIntlAsscFedSportTeam(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld twin of the international sport team compensation helper.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.CompensationPaidByIntlAsscFedSportTeam);
        }

        private static void Map6CAmountWithheldSaleOfProperty(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld amount for sale of property.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.SaleOfProperty);
        }

        private static void Map6CAmountWithheldDividends(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld twin of Map6CAmountPaidDividends, kept separate from the 10 and 15
            // variants.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends);
        }

        private static void Map6CAmountWithheldDividends10(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld Dividends10 only.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends10);
        }

        private static void Map6CAmountWithheldDividends15(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld Dividends15 only.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Dividends15);
        }

        private static void Map6CAmountWithheldRoyalties(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld royalties on 6C.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Royalties);
        }

        private static void Map6CAmountWithheldRoyaltiesGreater10Pct(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld amount for RoyaltiesGreater10Pct.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.RoyaltiesGreater10Pct);
        }

        private static void Map6CAmountWithheldInterest(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld interest on 6C.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Interest);
        }

        private static void Map6CAmountWithheldRents(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld rents on 6C.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Rents);
        }

        private static void Map6CAmountWithheldPublicShows(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld amount for public shows.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.PublicShows);
        }

        private static void Map6CAmountWithheldOthers(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Withheld twin of Map6CAmountPaidOthers.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.Others);
        }

        /// <summary>
        /// Withheld-only field: the 6C paid helpers have no counterpart for it.
        /// </summary>
        private static void Map6CAmountWithheldProfesionalAndAdvisorAct48(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // The property name is spelled exactly as the view model declares it, so the
            // expression must keep that spelling to compile.
            o.MapFrom(s => ((I480_6CViewModel)s.Informative).AmountWithheld.ProfesionalAndAdvisorAct48);
        }

        // 480.6D
        private static void Map6DAccumulatedGain(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // 6D values are flat properties on I480_6DViewModel with no paid or withheld grouping,
            // so each 6D field has exactly one helper.
            o.MapFrom(s => ((I480_6DViewModel)s.Informative).AccumulatedGain);
        }

        private static void Map6DDistributionsAmountsSection1023_06j(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // The Section1023_06j suffix is part of the property name and is used as it stands.
            o.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsAmountsSection1023_06j);
        }

        private static void Map6DCompensationInjuriesSection1031_01b(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Reads the injury compensation property named after section 1031_01b.
            o.MapFrom(s => ((I480_6DViewModel)s.Informative).CompensationInjuriesSection1031_01b);
        }

        private static void Map6DDistributionsNonDeductibleRetirementAccts(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Maps distributions from non-deductible retirement accounts on 6D.
            o.MapFrom(s => ((I480_6DViewModel)s.Informative).DistributionsNonDeductibleRetirementAccts);
        }

        private static void Map6DRentResidentialProperty(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Rent from residential property, read directly from the 6D view model.
            o.MapFrom(s => ((I480_6DViewModel)s.Informative).RentResidentialProperty);
        }

        private static void Map6DInterestObligationsUSA(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Interest on USA obligations; the next helper reads the separate PR obligations
            // property.
            o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsUSA);
        }

        private static void Map6DInterestObligationsPR(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Interest on PR obligations, kept apart from InterestObligationsUSA.
            o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestObligationsPR);
        }

        private static void Map6DInterestMortgage(IMemberConfigurationExpression<IntermediateInformativeModel> o)
        {
            // Last 6D helper; it maps mortgage interest with the same direct cast as the other 6D
            // helpers.
            o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestMortgage);
        }
    }
}
