/*
 * Registers AutoMapper type maps on the static, process-wide Mapper configuration, so it has to
 * run before any Mapper.Map call that uses these types. Plain model-to-entity pairs and the Choice
 * pair rely on AutoMapper's name matching alone. Each report model is built from an intermediate
 * model whose Informative member is cast to the matching view model. Members of that view model,
 * including its nested Amount, Distributions and GovernmentPensioners objects, are copied into
 * flat properties on the report model.
 */
using AutoMapper;
using RalmeVia.Module.PRPay16.Models;
using RalmeVia.Module.PRPay16.Calculations;


namespace RalmeVia.Module.PRPay16.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// Adds every map in one pass. ModuleName is not read anywhere in the body. Because the
        /// maps live in the global static configuration, they are visible to all later Mapper.Map
        /// calls in the process, not only to this module.
        /// </summary>
        public static void CreateMaps(string ModuleName)
        {
            // Maps with no ForMember fill each destination property from the source property of
            // the same name. Any destination property with no same-named source member is not set
            // by the map.
            Mapper.CreateMap<EmployeeModel, Employee>();
            // Two different source types, ConcepEmployee here and ConcepCompany below, both target
            // Concepts. AutoMapper keys a map on the source and destination pair, so these stay
            // separate maps.
            Mapper.CreateMap<ConcepEmployee, Concepts>();
            Mapper.CreateMap<VacationsEmployee, Vacations>();

            // The company maps use the same name-matching pattern as the employee block above.
            Mapper.CreateMap<CompanyModel, Company>();
            Mapper.CreateMap<ConcepCompany, Concepts>();

            // AutoMapper maps go one way only, so Choice to ChoiceViewModel and the reverse are
            // two separate registrations. With both in place, values can be copied out to the view
            // model and back again.
            Mapper.CreateMap<Choice, ChoiceViewModel>();
            Mapper.CreateMap<ChoiceViewModel, Choice>();

            // The source here is IntermediateSpecialModel, not IntermediateInformativeModel.
            // Informative is cast to DeductionsViewModel so its totals can be read. The cast is
            // evaluated at map time, not here. A source whose Informative holds some other type
            // makes that Map call fail, and the failure surfaces during mapping, not while this
            // method runs.
            Mapper.CreateMap<IntermediateSpecialModel, DeductionsReportModel>()
                .ForMember(d => d.EmployeeDeductions, o => o.MapFrom(s =>
                    ((DeductionsViewModel)s.Informative).EmployeeDeductions))
                .ForMember(d => d.TotalDeductions, o => o.MapFrom(s =>
                    ((DeductionsViewModel)s.Informative).TotalDeductions))
                .ForMember(d => d.TotalWilledDeductions, o => o.MapFrom(s =>
                    ((DeductionsViewModel)s.Informative).TotalWilledDeductions))
                .ForMember(d => d.TotalForcedDeductions, o => o.MapFrom(s =>
                    ((DeductionsViewModel)s.Informative).TotalForcedDeductions))
                .ForMember(d => d.TotalRemanent, o => o.MapFrom(s =>
                    ((DeductionsViewModel)s.Informative).TotalRemanent));

            // The destination EmployeePersonalData is read from the source member spelled
            // EmployeePresonalData. Because the names differ, name matching would not pair them,
            // and this explicit ForMember is what links the two.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6AReportModel>()
                .ForMember(d => d.EmployeePersonalData, o => o.MapFrom(s =>
                    ((I480_6AViewModel)s.Informative).EmployeePresonalData))
                .ForMember(d => d.EmployeeDirection, o => o.MapFrom(s =>
                    ((I480_6AViewModel)s.Informative).EmployeeDirection))
                .ForMember(d => d.Taxpayer, o => o.MapFrom(s =>
                    ((I480_6AViewModel)s.Informative).Taxpayer));

            // The 480.6A to 480.6D and 480.7 to 480.7C reports all share
            // IntermediateInformativeModel as the source type. The destination type the caller
            // asks for, for example Mapper.Map<I480_6BReportModel>(model), decides which of these
            // maps runs. The Informative object must then be the view model that matches that
            // report.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6BReportModel>()
                .ForMember(d => d.CostOfLife, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).CostOfLife))
                .ForMember(d => d.EmployeeName, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).EmployeeName))
                .ForMember(d => d.ProviderRetirementPlan, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).ProviderRetirementPlan))
                .ForMember(d => d.ProviderIdNumber, o => o.MapFrom(s => ((I480_6BViewModel)s.Informative).ProviderIdNumber));

            // Each member here is read directly from the cast I480_6CViewModel, with no nested
            // objects. The three OpenBusinessOrExerciseVoc properties are listed one by one, the
            // same way as every other member.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6CReportModel>()
                .ForMember(d => d.TaxCredits, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).TaxCredits))
                .ForMember(d => d.EmployeeNames, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).EmployeeNames))
                .ForMember(d => d.OpenBusinessOrExerciseVocOne, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).OpenBusinessOrExerciseVocOne))
                .ForMember(d => d.OpenBusinessOrExerciseVocTwo, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).OpenBusinessOrExerciseVocTwo))
                .ForMember(d => d.OpenBusinessOrExerciseVocThree, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).OpenBusinessOrExerciseVocThree))
                .ForMember(d => d.CloseBusinessAndLiquidationAl, o => o.MapFrom(s => ((I480_6CViewModel)s.Informative).CloseBusinessAndLiquidationAl));

            // This is a one-to-one copy of fourteen I480_6DViewModel members into identically
            // named report properties. Every lambda repeats the cast, so each destination member
            // checks the type of Informative on its own.
            Mapper.CreateMap<IntermediateInformativeModel, I480_6DReportModel>()
                .ForMember(d => d.DividendsInternationalInsurer, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsInternationalInsurer))
                .ForMember(d => d.DebtDischarge, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DebtDischarge))
                .ForMember(d => d.OtherPayments, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherPayments))
                .ForMember(d => d.CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).CompensationLiquidationCloseBusinessAct80_May30_1976SubjectAlternativeTax))
                .ForMember(d => d.InterestMortgageSubjectAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).InterestMortgageSubjectAlternativeTax))
                .ForMember(d => d.OtherInterestSubjectAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherInterestSubjectAlternativeTax))
                .ForMember(d => d.DividendsCooperativeAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsCooperativeAlternativeTax))
                .ForMember(d => d.OtherPaymentsAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherPaymentsAlternativeTax))
                .ForMember(d => d.OtherInterestNotSubjectAlternateBasicTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherInterestNotSubjectAlternateBasicTax))
                .ForMember(d => d.DividendsExemptBusinessesNotAlternateBasicTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).DividendsExemptBusinessesNotAlternateBasicTax))
                .ForMember(d => d.OtherDividends, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherDividends))
                .ForMember(d => d.OtherDividendsAlternateBasicTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherDividendsAlternateBasicTax))
                .ForMember(d => d.OtherDividendsNotAlternateBasicTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherDividendsNotAlternateBasicTax))
                .ForMember(d => d.OtherPaymentsNotAlternativeTax, o => o.MapFrom(s => ((I480_6DViewModel)s.Informative).OtherPaymentsNotAlternativeTax));

            // The nested view model is flattened by giving each destination name a prefix for its
            // path. For example, Amount.PenaltyWithheld goes to AmountPenaltyWithheld. If
            // Informative.Distributions.GovernmentPensioners.Contributions is 150,
            // DistributionsGovernmentPensionersContributions becomes 150. The lambdas walk Amount,
            // Distributions and GovernmentPensioners on every read. Those objects need to be
            // populated on the view model before mapping.
            Mapper.CreateMap<IntermediateInformativeModel, I480_7ReportModel>()
                .ForMember(d => d.AmountTotalBalanceBeginningYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TotalBalanceBeginningYear))
                .ForMember(d => d.AmountContributionsTaxableYear, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.ContributionsTaxableYear))
                .ForMember(d => d.AmountRolloverContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(d => d.AmountRolloverWithdrawals, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RolloverWithdrawals))
                .ForMember(d => d.AmountRefundExcessContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.RefundExcessContributions))
                .ForMember(d => d.AmountPenaltyWithheld, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.PenaltyWithheld))
                .ForMember(d => d.AmountTaxWithheldFromInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldFromInterest))
                .ForMember(d => d.AmountTaxWithheldIncomeFromSourcesWithinPuertoRico, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromSourcesWithinPuertoRico))
                .ForMember(d => d.AmountTaxWithheldIncomeFromGovernmentPensioners, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldIncomeFromGovernmentPensioners))
                .ForMember(d => d.AmountTaxWithheldSourceNonResidents, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Amount.TaxWithheldSourceNonResidents))
                .ForMember(d => d.DistributionsContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Contributions))
                .ForMember(d => d.DistributionsVoluntaryContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.VoluntaryContributions))
                .ForMember(d => d.DistributionsExemptInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.ExemptInterest))
                .ForMember(d => d.DistributionsInterestFinancialInstitution, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.InterestFinancialInstitution))
                .ForMember(d => d.DistributionsIncomeWithinPR, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.IncomeWithinPR))
                .ForMember(d => d.DistributionsOtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.OtherIncome))
                .ForMember(d => d.DistributionsPrepaid10PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid10PctSection1081_06))
                .ForMember(d => d.DistributionsPrepaid5PctSection1081_06, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid5PctSection1081_06))
                .ForMember(d => d.DistributionsPrepaid8PctSection1023_23, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Prepaid8PctSection1023_23))
                .ForMember(d => d.DistributionsTotal, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.Total))
                .ForMember(d => d.DistributionsGovernmentPensionersContributions, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.Contributions))
                .ForMember(d => d.DistributionsGovernmentPensionersElegibleInterest, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.ElegibleInterest))
                .ForMember(d => d.DistributionsGovernmentPensionersOtherIncome, o => o.MapFrom(s => ((I480_7ViewModel)s.Informative).Distributions.GovernmentPensioners.OtherIncome));


            // This report reads only from the Amount object of I480_7AViewModel. The six values
            // are copied to Amount-prefixed properties, using the same flattening scheme as the
            // 480.7 map.
            Mapper.CreateMap<IntermediateInformativeModel, I480_7AReportModel>()
                .ForMember(d => d.AmountInterestPaidByBorrower, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.InterestPaidByBorrower))
                .ForMember(d => d.AmountLoanOriginationFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanOriginationFeesPaid))
                .ForMember(d => d.AmountLoanDiscountFeesPaid, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.LoanDiscountFeesPaid))
                .ForMember(d => d.AmountRefundInterest, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.RefundInterest))
                .ForMember(d => d.AmountPropertyTaxes, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PropertyTaxes))
                .ForMember(d => d.AmountPrincipalBalance, o => o.MapFrom(s => ((I480_7AViewModel)s.Informative).Amount.PrincipalBalance));

            // This map flattens both Amount and Distributions of I480_7BViewModel with the Amount
            // and Distributions prefixes. Distributions.Total is copied as given, so
            // DistributionsTotal carries whatever total the view model already holds. The map does
            // not add the individual distribution fields itself.
            Mapper.CreateMap<IntermediateInformativeModel, I480_7BReportModel>()
                .ForMember(d => d.AmountTotalBalanceOfAccount, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TotalBalanceOfAccount))
                .ForMember(d => d.AmountContributionsDuringTaxableYear, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.ContributionsDuringTaxableYear))
                .ForMember(d => d.AmountRolloverContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(d => d.AmountRolloverWithdrawals, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RolloverWithdrawals))
                .ForMember(d => d.AmountRefundExcessContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.RefundExcessContributions))
                .ForMember(d => d.AmountTaxWithheldInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldInterest))
                .ForMember(d => d.AmountTaxWithheldDistributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Amount.TaxWithheldDistributions))
                .ForMember(d => d.DistributionsContributions, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Contributions))
                .ForMember(d => d.DistributionsIncreaseTaxableInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseTaxableInterest))
                .ForMember(d => d.DistributionsIncreaseExemptInterest, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseExemptInterest))
                .ForMember(d => d.DistributionsIncreaseIncomeSourcesInPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesInPR))
                .ForMember(d => d.DistributionsIncreaseIncomeSourcesOutPR, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.IncreaseIncomeSourcesOutPR))
                .ForMember(d => d.DistributionsPrepaid, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Prepaid))
                .ForMember(d => d.DistributionsTotal, o => o.MapFrom(s => ((I480_7BViewModel)s.Informative).Distributions.Total));

            // Only the Amount object of I480_7CViewModel is read here. Each Amount member becomes
            // an Amount-prefixed report property, including the percentage-specific withholding
            // fields such as TaxWithheldLumpSumDistributions20Pct and
            // TaxWithheldLumpSumDistributions10Pct.
            Mapper.CreateMap<IntermediateInformativeModel, I480_7CReportModel>()
                .ForMember(d => d.AmountRolloverContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(d => d.AmountRolloverDistribution, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverDistribution))
                .ForMember(d => d.AmountRolloverContributions, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.RolloverContributions))
                .ForMember(d => d.AmountCostOfPensionOrAnnuity, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.CostOfPensionOrAnnuity))
                .ForMember(d => d.AmountGovernmentalRetirementFund, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.GovernmentalRetirementFund))
                .ForMember(d => d.AmountTaxWithheldAnnuityOrPeriodicPayments, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuityOrPeriodicPayments))
                .ForMember(d => d.AmountTaxWithheldLumpSumDistributions20Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions20Pct))
                .ForMember(d => d.AmountTaxWithheldLumpSumDistributions10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldLumpSumDistributions10Pct))
                .ForMember(d => d.AmountTaxWithheldPeriodicPaymentsNonQualifiedPlans, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldPeriodicPaymentsNonQualifiedPlans))
                .ForMember(d => d.AmountTaxWithheldOtherDistributionsOfQualifiedPlans10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldOtherDistributionsOfQualifiedPlans10Pct))
                .ForMember(d => d.AmountTaxWithheldAnnuities, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldAnnuities))
                .ForMember(d => d.AmountTaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldRolloverOfQualifiedPlanToNonDeductibleIRA))
                .ForMember(d => d.AmountTaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldDistributionsFromRetirementSavingsAccountProgram10Pct))
                .ForMember(d => d.AmountTaxWithheldRolloverRetirementSavingsAccountProgram, o => o.MapFrom(s => ((I480_7CViewModel)s.Informative).Amount.TaxWithheldRolloverRetirementSavingsAccountProgram));
        }
    }
}
