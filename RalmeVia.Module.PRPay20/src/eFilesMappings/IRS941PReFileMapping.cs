/*
 * Registers AutoMapper maps that turn one IRS941eFileModel into the e-file Return object graph: a
 * header, the IRS941SSPR return body, an optional Schedule B, an optional payment, and an optional
 * final payroll statement. Config fills the static Mapper once, and the member lambdas call the
 * private helpers below, each of which reads the model and builds one XML-bound group, or returns
 * null when that group does not apply. The Return map pulls ReturnData and ReturnHeader through
 * PartResolver and then sets the document count from whichever optional documents came out
 * non-null. Three helpers branch on whether efilerCategory is None, so the header describes either
 * an online filer or a reporting agent.
 */
using AutoMapper;
using RalmeVia.Module.PRPay20.eFiles._941;
using RalmeVia.Module.PRPay20.Models.IRS94X.IRS941;
using RalmeVia.Module.PRPay20.Data.Entities;
using RalmeVia.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalmeVia.Module.PRPay20.eFilesMappings
{
    /// <summary>
    /// Holds only static map setup and helpers; no instance state is kept between mappings.
    /// </summary>
    public class IRS941PReFileMapping
    {
        /// <summary>
        /// Must run before any Mapper.Map call that uses these types, because the maps live in
        /// AutoMapper's static configuration. The Return map relies on the ReturnData and
        /// ReturnHeaderType maps defined in the same call.
        /// </summary>
        public static void Config()
        {
            // The header gets the running assembly's version and a UTC timestamp. ToString("s")
            // gives yyyy-MM-ddTHH:mm:ss, and the appended Z marks it as UTC. The quarter-ending
            // date is Year-(Quarter*3) padded to two digits, so 2021 Q2 gives "2021-06" and Q1
            // gives "2021-03". Filer, PIN group, originator and reporting-agent members come from
            // the helpers, so online-filer and agent headers differ only in those groups.
            Mapper.CreateMap<IRS941eFileModel, ReturnHeaderType>()
                .ForMember(t => t.SoftwareVersionNum, o => o.MapFrom(s => typeof(IRS941PReFileMapping).Assembly.GetName().Version.ToString()))
                .ForMember(t => t.ReturnTypeCd, s => s.UseValue(ReturnHeaderTypeReturnTypeCd.Item941))
                .ForMember(t => t.ReturnTs, o => o.MapFrom(s => DateTime.UtcNow.ToString("s") + "Z"))
                .ForMember(t => t.DisasterReliefTxt, s => s.Ignore())
                .ForMember(t => t.ISPNum, s => s.Ignore())
                .ForMember(t => t.SoftwareId, s => s.UseValue("SOFTWARE_ID"))
                .ForMember(t => t.MultSoftwarePackagesUsedInd, s => s.UseValue(false))
                .ForMember(t => t.Item, o => o.MapFrom(s => string.Format("{0}-{1:D2}", s.IRS941.Year, s.IRS941.Quarter * 3)))
                .ForMember(t => t.ItemElementName, s => s.UseValue(ItemChoiceType1.QuarterEndingDt))
                .ForMember(t => t.Filer, o => o.MapFrom(s => MapFiler(s)))
                .ForMember(t => t.Item1, o => o.MapFrom(s => MapPinGroup(s)))
                .ForMember(t => t.Item2, o => o.MapFrom(s => MapDiscussWithThirdParty(s)))
                .ForMember(t => t.PaidPreparerInformationGrp, o => o.MapFrom(s => MapPaidPreparer(s)))
                .ForMember(t => t.binaryAttachmentCnt, o => o.MapFrom(s => "0"))
                .ForMember(t => t.OriginatorGrp, o => o.MapFrom(s => MapOriginator(s)))
                .ForMember(t => t.ReportingAgent94XFilerGrp, o => o.MapFrom(s => MapReportingAgentFiler(s)))
                ;

            // Every filing-security member is ignored, so mapping to this type yields an object
            // with none of the IP or device fields filled.
            Mapper.CreateMap<IRS941eFileModel, ReturnHeaderTypeFilingSecurityInformation>()
                .ForMember(t => t.IPAddress, s => s.Ignore())
                .ForMember(t => t.IPDt, s => s.Ignore())
                .ForMember(t => t.IPTm, s => s.Ignore())
                .ForMember(t => t.IPTimezoneCd, s => s.Ignore())
                .ForMember(t => t.AtSubmissionFilingDeviceId, s => s.Ignore())
                ;

            // Each documentId is the first 29 characters of a new hyphenated GUID string. An
            // indicator paired with a Specified flag is always X, and the flag decides whether it
            // counts as present; for example, WagesNotSubjToSSMedcrTaxInd is marked only when
            // NoWagesTipsOrOtherPayments is true. For 2020 Q1 the sick-leave and family-leave
            // groups are null and every credit or Part3 amount has Specified false. Core tax
            // totals always have Specified true. Item and Item1 take mixed types from the helpers,
            // so their element names must agree with the values returned.
            Mapper.CreateMap<IRS941eFileModel, IRS941SSPR>()
                .ForMember(t => t.documentId, o => o.MapFrom(s => Guid.NewGuid().ToString().Substring(0, 29)))
                .ForMember(t => t.EmployeeCnt, o => o.MapFrom(s => s.IRS941.Part1.NumberOfEmployeesInThePaidPeriod))
                .ForMember(t => t.WagesNotSubjToSSMedcrTaxInd, o => o.MapFrom(s => CheckboxType.X))
                .ForMember(t => t.WagesNotSubjToSSMedcrTaxIndSpecified, o => o.MapFrom(s => s.IRS941.Part1.NoWagesTipsOrOtherPayments))
                .ForMember(t => t.SocialSecurityWageAndTaxGrp, o => o.MapFrom(s => new IRS941SSPRTypeSocialSecurityWageAndTaxGrp
                {
                    SocialSecurityTaxCashWagesAmt = s.IRS941.Part1.TaxableSocialSecurityWages,
                    SocialSecurityTaxAmt = s.IRS941.Part1.TaxableSocialSecurityWagesTotal
                }))
                .ForMember(t => t.SocialSecurityTipsAndTaxGrp, o => o.MapFrom(s => new IRS941SSPRTypeSocialSecurityTipsAndTaxGrp
                {
                    TaxOnSocialSecurityTipsAmt = s.IRS941.Part1.TaxableSocialSecurityTipsTotal,
                    TaxableSocSecTipsAmt = s.IRS941.Part1.TaxableSocialSecurityTips
                }))
                .ForMember(t => t.MedicareWageTipsAndTaxGrp, o => o.MapFrom(s => new IRS941SSPRTypeMedicareWageTipsAndTaxGrp
                {
                    TaxableMedicareWagesTipsAmt = s.IRS941.Part1.TaxableMedicareWagesTips,
                    TaxOnMedicareWagesTipsAmt = s.IRS941.Part1.TaxableMedicareWagesTipsTotal
                }))
                .ForMember(t => t.AddnlMedicareWageTipsAndTaxGrp, o => o.MapFrom(s => new IRS941SSPRTypeAddnlMedicareWageTipsAndTaxGrp
                {
                    TxblWageTipsSubjAddnlMedcrAmt = s.IRS941.Part1.TaxableAdditionalMedicareWagesTips,
                    TaxOnWageTipsSubjAddnlMedcrAmt = s.IRS941.Part1.TaxableAdditionalMedicareWagesTipsTotal
                }))
                .ForMember(t => t.SSWageTaxQlfySickLeaveGrp, o => o.MapFrom(s => IsFirstQuarter2020(s) ? null : new IRS941SSPRTypeSSWageTaxQlfySickLeaveGrp
                {
                    SocialSecurityQlfyPdSLWageAmt = s.IRS941.Part1.QualifiedSickLeaveWages,
                    SocialSecurityQlfyPdSLTaxAmt = s.IRS941.Part1.QualifiedSickLeaveWagesTotal
                }))
                .ForMember(t => t.SSWageTaxQlfyFamilyLeaveGrp, o => o.MapFrom(s => IsFirstQuarter2020(s) ? null : new IRS941SSPRTypeSSWageTaxQlfyFamilyLeaveGrp
                {
                    SocialSecurityQlfyPdFMLWageAmt = s.IRS941.Part1.QualifiedFamilyLeaveWages,
                    SocialSecurityQlfyPdFMLTaxAmt = s.IRS941.Part1.QualifiedFamilyLeaveWagesTotal
                }))
                .ForMember(t => t.NrfdblCrQlfySLFMLWagesAmt, o => o.MapFrom(s => s.IRS941.Part1.NonrefundablePortionCreditQualifiedSickFamily))
                .ForMember(t => t.NrfdblCrQlfySLFMLWagesAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.NrfdblEmplRtntnCrCOVIDAmt, o => o.MapFrom(s => s.IRS941.Part1.NonrefundablePortionEmployeeRetentionCredit))
                .ForMember(t => t.NrfdblEmplRtntnCrCOVIDAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.TotalNonrefundableCreditsAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalNonrefundableCredits))
                .ForMember(t => t.TotalNonrefundableCreditsAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.DeferredPaymentEmplrShrSSTAmt, o => o.MapFrom(s => s.IRS941.Part1.DeferredAmountEmployerShareSocialSecurityTax))
                .ForMember(t => t.DeferredPaymentEmplrShrSSTAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.RfdblCrQlfySLFMLWagesAmt, o => o.MapFrom(s => s.IRS941.Part1.RefundablePortionCreditQualifiedSickFamily))
                .ForMember(t => t.RfdblCrQlfySLFMLWagesAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.RfdblEmplRtntnCrCOVIDAmt, o => o.MapFrom(s => s.IRS941.Part1.RefundablePortionEmployeeRetentionCredit))
                .ForMember(t => t.RfdblEmplRtntnCrCOVIDAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.TotalPaymentRefundableCrAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalDepositsDeferralsRefundableCreditsLessAdvances))
                .ForMember(t => t.TotalPaymentRefundableCrAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.TotAdvncPymtEmplrCrReqQtrAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalAdvancesReceivedForm7200Quarter))
                .ForMember(t => t.TotAdvncPymtEmplrCrReqQtrAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.NetTotalPaymentRefundableCrAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalDepositsDeferralsAndRefundableCreditsLessAdvances))
                .ForMember(t => t.NetTotalPaymentRefundableCrAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.QHPExpnssSSQlfyPdSLWageAmt, o => o.MapFrom(s => s.IRS941.Part3.QualifiedHealthPlanSickLeave))
                .ForMember(t => t.QHPExpnssSSQlfyPdSLWageAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.QHPExpnssSSQlfyPdFMLWageAmt, o => o.MapFrom(s => s.IRS941.Part3.QualifiedHealthPlanFamilyLeave))
                .ForMember(t => t.QHPExpnssSSQlfyPdFMLWageAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.QlfyWgsPdRtnEmplCOVIDAmt, o => o.MapFrom(s => s.IRS941.Part3.QualifiedWagesEmployeeRetentionCredit))
                .ForMember(t => t.QlfyWgsPdRtnEmplCOVIDAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.QHPExpnssWgsPdRtnEmplCOVIDAmt, o => o.MapFrom(s => s.IRS941.Part3.QualifiedHealthPlanOnLine21))
                .ForMember(t => t.QHPExpnssWgsPdRtnEmplCOVIDAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.WorkOpportunityCreditAmt, o => o.MapFrom(s => s.IRS941.Part3.CreditForm5884C))
                .ForMember(t => t.WorkOpportunityCreditAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.QlfyWgsPdMarchRtnEmplAmt, o => o.MapFrom(s => s.IRS941.Part3.QualifiedWagesPaidMarch13))
                .ForMember(t => t.QlfyWgsPdMarchRtnEmplAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.QHPExpnssWgsPdMarchRtnEmplAmt, o => o.MapFrom(s => s.IRS941.Part3.WagesReportedLine24))
                .ForMember(t => t.QHPExpnssWgsPdMarchRtnEmplAmtSpecified, o => o.MapFrom(s => !IsFirstQuarter2020(s)))
                .ForMember(t => t.TotalSSMdcrTaxAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalSocialSecurityAndMedicare))
                .ForMember(t => t.TotalSSMdcrTaxAmtSpecified, s => s.UseValue(true))
                .ForMember(t => t.TaxOnUnreportedTips3121qAmt, o => o.MapFrom(s => s.IRS941.Part1.TaxDueOnUnreportedTips))
                .ForMember(t => t.TaxOnUnreportedTips3121qAmtSpecified, s => s.UseValue(true))
                .ForMember(t => t.TotalTaxBeforeAdjustmentAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalTaxesBeforeAdjustments))
                .ForMember(t => t.TotalTaxBeforeAdjustmentAmtSpecified, s => s.UseValue(true))
                .ForMember(t => t.CurrentQtrFractionsCentsAmt, o => o.MapFrom(s => s.IRS941.Part1.AdjusmentForFractionsOfCents))
                .ForMember(t => t.CurrentQtrFractionsCentsAmtSpecified, s => s.UseValue(true))
                .ForMember(t => t.CurrentQuarterSickPaymentAmt, o => o.MapFrom(s => s.IRS941.Part1.AdjusmentForSickPay))
                .ForMember(t => t.CurrentQuarterSickPaymentAmtSpecified, s => s.UseValue(true))
                .ForMember(t => t.CurrQtrTipGrpTermLifeInsAdjAmt, o => o.MapFrom(s => s.IRS941.Part1.AdjusmentForTipsAndGroupTermLifeInsurance))
                .ForMember(t => t.CurrQtrTipGrpTermLifeInsAdjAmtSpecified, s => s.UseValue(true))
                .ForMember(t => t.TotalTaxAfterAdjustmentAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalTaxesAfterAdjustments))
                .ForMember(t => t.TotalTaxAfterAdjustmentAmtSpecified, s => s.UseValue(true))
                .ForMember(t => t.TotalTaxAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalTaxesAfterAdjustmentsAndCredits))
                .ForMember(t => t.TotalTaxAmtSpecified, s => s.UseValue(true))
                .ForMember(t => t.TotalTaxDepositAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter))
                .ForMember(t => t.TotalTaxDepositAmtSpecified, s => s.UseValue(true))
                .ForMember(t => t.Item, o => o.MapFrom(s => MapBalnaceDueOrOverpayment(s)))
                .ForMember(t => t.Item1, o => o.MapFrom(s => MapTypeOfDepositor(s)))
                .ForMember(t => t.Item1ElementName, o => o.MapFrom(s => MapTypeOfDepositorName(s)))
                .ForMember(t => t.BusinessClosedGrp, o => o.MapFrom(s => BusinessClosed(s)))
                .ForMember(t => t.SeasonalEmployerInd, o => o.MapFrom(s => CheckboxType.X))
                .ForMember(t => t.SeasonalEmployerIndSpecified, o => o.MapFrom(s => s.IRS941.CompanyInformation.QuarterIRSDepartment.IsSeasonal))
                ;

            // Builds Schedule B without the depositor-type or null checks that MapScheduleB
            // applies. ReturnData goes through MapScheduleB instead.
            Mapper.CreateMap<IRS941eFileModel, IRS941ScheduleB>()
                .ForMember(t => t.documentId, o => o.MapFrom(s => Guid.NewGuid().ToString().Substring(0, 29)))
                .ForMember(t => t.TaxLiabilityQtrMonthlyDetail, o => o.MapFrom(s => MapTaxLiability(s)))
                .ForMember(t => t.TotalQuarterTaxLiabilityAmt, o => o.MapFrom(s => s.IRS941.ScheduleB.MonthTotal))
                ;

            // The Schedule B, payment and final statement members are null whenever their helper
            // declines. Schedules D and R are never filled.
            Mapper.CreateMap<IRS941eFileModel, ReturnData>()
                .ForMember(t => t.IRS941SSPR, s => s.ResolveUsing<PartResolver<IRS941SSPR>>())
                .ForMember(t => t.IRS941ScheduleB, o => o.MapFrom(s => MapScheduleB(s)))
                .ForMember(t => t.FinalPayrollInfoStatement, o => o.MapFrom(s => MapFinalPayrollInfoStatement(s)))
                .ForMember(t => t.IRS941ScheduleD, s => s.Ignore())
                .ForMember(t => t.IRS941ScheduleR, s => s.Ignore())
                .ForMember(t => t.IRSPayment2, o => o.MapFrom(s => MapPayment(s)))
                ;

            // AfterMap runs after both parts have been resolved, so it can inspect ReturnData.
            Mapper.CreateMap<IRS941eFileModel, Return>()
                .ForMember(t => t.ReturnData, s => s.ResolveUsing<PartResolver<ReturnData>>())
                .ForMember(t => t.ReturnHeader, s => s.ResolveUsing<PartResolver<ReturnHeaderType>>())
                .AfterMap((m, r) =>
                {
                    // Starts at 1 for the IRS941SSPR document, which is always present. Each
                    // non-null optional document adds one. For example, Schedule B plus a payment
                    // with no final statement gives "3".
                    var fnCount = 1;
                    if (r.ReturnData.IRS941ScheduleB != null) fnCount++;
                    if (r.ReturnData.IRSPayment2 != null) fnCount++;
                    if (r.ReturnData.FinalPayrollInfoStatement != null) fnCount++;
                    r.ReturnData.documentCnt = fnCount.ToString();
                });
        }

        /// <summary>
        /// Produced only for a final return, which is the same flag that makes BusinessClosed emit
        /// its group. When it appears, it adds one to documentCnt. The name and address come from
        /// the model's top-level CompanyInformation, not from IRS941.CompanyInformation.
        /// </summary>
        private static FinalPayrollInfoStatement MapFinalPayrollInfoStatement(IRS941eFileModel model)
        {
            if (!model.IRS941.CompanyInformation.QuarterIRSDepartment.IsFinalReturn) return null;
            return new FinalPayrollInfoStatement
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                PersonNm = model.CompanyInformation.IRSAuthorized.ContactName.ToEfilePersonNameType(),
                Item = new USAddressType
                {
                    AddressLine1Txt = model.CompanyInformation.IRSAddress.Street.ToEfileStreetAddressLine(),
                    CityNm = model.CompanyInformation.IRSAddress.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.CompanyInformation.IRSAddress.State),
                    ZIPCd = model.CompanyInformation.IRSAddress.Zip,
                }
            };
        }

        /// <summary>
        /// Returns null for online filers (EfilerCategory.None). Otherwise it describes the
        /// preparer as the reporting agent.
        /// </summary>
        private static ReturnHeaderTypeReportingAgent94XFilerGrp MapReportingAgentFiler(IRS941eFileModel model)
        {
            if (model.efilerCategory == Defines.Models.EfilerCategory.None) return null;
            var mapdModel = new ReturnHeaderTypeReportingAgent94XFilerGrp
            {
                EIN = model.Preparer.EIN,
                BusinessName = new BusinessNameType()
            };
            // Urbanization goes into the second address line only when it is non-blank. Enum.Parse
            // throws ArgumentException if the State text is not a StateType member name.
            mapdModel.Item = new USAddressType
            {
                AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                AddressLine2Txt = string.IsNullOrWhiteSpace(model.Preparer.Address.Urbanization) ? null : model.Preparer.Address.Urbanization.ToEfileStreetAddressLine(),
                CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.Preparer.Address.State),
                ZIPCd = model.Preparer.Address.Zip
            };
            // Prefers the preparer's CompanyName and falls back to the personal Name. The name
            // control uses the stored NameControl when one is given, and otherwise is derived from
            // this chosen business name.
            string companyName = string.IsNullOrWhiteSpace(model.Preparer.CompanyName) ?
                model.Preparer.Name.ToEfileBusinessNameType() : model.Preparer.CompanyName.ToEfileBusinessNameType();
            mapdModel.BusinessName.BusinessNameLine1Txt = companyName;
            mapdModel.BusinessNameControlTxt = string.IsNullOrWhiteSpace(model.Preparer.NameControl) ?
                companyName.ToEFileNameControl() : model.Preparer.NameControl;
            return mapdModel;
        }

        /// <summary>
        /// Schedule B is produced only when ScheduleB data exists and TypeOfDepositorId is exactly
        /// 1. A null id also returns null, because null never equals 1. Id 1 is the semiweekly case
        /// in MapTypeOfDepositorName.
        /// </summary>
        private static IRS941ScheduleB MapScheduleB(IRS941eFileModel model)
        {
            if (model.IRS941.ScheduleB == null) return null;
            if (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId != 1) return null;
            return new IRS941ScheduleB
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                TaxLiabilityQtrMonthlyDetail = MapTaxLiability(model),
                TotalQuarterTaxLiabilityAmt = model.IRS941.ScheduleB.MonthTotal
            };
        }

        /// <summary>
        /// An online filer gets OnlineFilerType with the literal "EFIN". Any other category uses
        /// the preparer's EFIN as a reporting agent. This matches the branch taken in MapPinGroup.
        /// </summary>
        private static ReturnHeaderTypeOriginatorGrp MapOriginator(IRS941eFileModel s)
        {
            return new ReturnHeaderTypeOriginatorGrp
            {
                EFIN = s.efilerCategory == Defines.Models.EfilerCategory.None ? "EFIN" : s.Preparer.PINs.EFIN,
                OriginatorTypeCd = s.efilerCategory == Defines.Models.EfilerCategory.None ? OriginatorType.OnlineFiler : OriginatorType.ReportingAgent
            };
        }

        /// <summary>
        /// The name control is upper-cased as stored, with no fallback derivation, unlike the
        /// reporting-agent group. An unknown State text makes Enum.Parse throw.
        /// </summary>
        private static ReturnHeaderTypeFiler MapFiler(IRS941eFileModel s)
        {
            return new ReturnHeaderTypeFiler
            {
                BusinessName = new BusinessNameType { BusinessNameLine1Txt = s.CompanyInformation.CompanyName.ToEfileBusinessNameType() },
                BusinessNameControlTxt = s.CompanyInformation.ControlName.ToUpper(),
                EIN = s.CompanyInformation.EIN,
                Item = new USAddressType
                {
                    AddressLine1Txt = s.CompanyInformation.IRSAddress.Street.ToEfileStreetAddressLine(),
                    CityNm = s.CompanyInformation.IRSAddress.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType)System.Enum.Parse(typeof(StateType), s.CompanyInformation.IRSAddress.State),
                    ZIPCd = s.CompanyInformation.IRSAddress.Zip,
                }
            };
        }

        /// <summary>
        /// Returns object so the ReturnData map can assign null to IRSPayment2 when no payment
        /// applies.
        /// </summary>
        private static object MapPayment(IRS941eFileModel model)
        {
            // A zero in either the 941PR amount or the bank payment amount suppresses the payment
            // document, which also keeps it out of documentCnt.
            if (model._941PRAmount == 0 || model.BankInfo.PaymentAmount == 0) return null;

            DateTime result;
            // If the payment date text cannot be parsed, the requested date falls back to the
            // local current time.
            if (!DateTime.TryParse(model.BankInfo.PaymentDate, out result))
                result = DateTime.Now;

            // Checking maps to BankAccountType.Item1, and every other account type maps to Item2.
            return new IRSPayment2
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                RoutingTransitNum = model.BankInfo.RoutingNumber,
                BankAccountNum = model.BankInfo.AccountNumber,
                BankAccountTypeCd = model.BankInfo.AccountType == BankInfoAccountType.Checking ? BankAccountType.Item1 : BankAccountType.Item2,
                PaymentAmt = model.BankInfo.PaymentAmount,
                RequestedPaymentDt = result,
                TaxpayerDaytimePhoneNum = model.BankInfo.TaxpayerDayTimePhone,
            };

        }

        /// <summary>
        /// Turns each Schedule B month into a monthly detail with one daily entry per amount. Days
        /// with zero amounts are included.
        /// </summary>
        private static IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail[] MapTaxLiability(IRS941eFileModel model)
        {
            var returnValue = new List<IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail>();

            // Assumes ScheduleB is non-null. MapScheduleB checks this, but the standalone
            // IRS941ScheduleB map calls this helper directly.
            for (var i = 0; i < model.IRS941.ScheduleB.Months.Length; i++)
            {
                var monthData = model.IRS941.ScheduleB.Months[i];
                var details = new List<IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail>();
                // Day numbers are positional: Amounts[0] becomes DayNum "1", and Amounts[30]
                // becomes "31".
                for (var a = 0; a < monthData.Amounts.Length; a++)
                {
                    details.Add(new IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail
                    {
                        DayNum = (a + 1).ToString(),
                        TaxLiabilityAmt = monthData.Amounts[a]
                    });
                }

                // Index 0 maps to Item1 and index 1 to Item2. Every later index maps to Item3, so
                // a fourth month would also be labeled Item3.
                returnValue.Add(new IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail
                {
                    MonthOfQuarterCd = i == 0 ? IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.Item1 : (i == 1 ? IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.Item2 : IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.Item3),
                    TotalTaxLiabilityAmt = monthData.Total,
                    DailyTaxLiabilityDetail = details.ToArray()
                });
            }

            return returnValue.ToArray();
        }

        /// <summary>
        /// Chooses the element name for the SSPR Item1 choice, which has to name the value that
        /// MapTypeOfDepositor returns. Any missing link in the chain, or a null depositor id,
        /// returns null before the amount test runs.
        /// </summary>
        private static object MapTypeOfDepositorName(IRS941eFileModel model)
        {
            if (model == null || model.IRS941 == null || model.IRS941.CompanyInformation == null
                || model.IRS941.CompanyInformation.QuarterIRSDepartment == null
                || !model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId.HasValue)
                return null;
            // Total tax after adjustments strictly between 0 and 2500 overrides the depositor
            // type. For example, 1800 with id 2 still gives TotalTaxLessThanLimitAmtInd. A total
            // of exactly 0 or 2500 falls through to the switch.
            if (model.IRS941.Part1.TotalTaxesAfterAdjustments > 0 && model.IRS941.Part1.TotalTaxesAfterAdjustments < 2500m)
                return Item1ChoiceType.TotalTaxLessThanLimitAmtInd;
            // Ids 1, 2 and 3 pick semiweekly, monthly and less-than-limit respectively. Any other
            // id returns null.
            switch (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId.Value)
            {
                case 1:
                    return Item1ChoiceType.SemiweeklyScheduleDepositorInd;
                case 2:
                    return Item1ChoiceType.MonthlyScheduleDepositorGrp;
                case 3:
                    return Item1ChoiceType.TotalTaxLessThanLimitAmtInd;
            }
            return null;
        }

        /// <summary>
        /// Emits the closed-business group only for a final return. A missing FinalDepositDate
        /// becomes DateTime.MinValue through GetValueOrDefault.
        /// </summary>
        private static object BusinessClosed(IRS941eFileModel model)
        {
            if (!model.IRS941.CompanyInformation.QuarterIRSDepartment.IsFinalReturn) return null;

            return new IRS941SSPRTypeBusinessClosedGrp
            {
                FinalWagesPaidDt = model.IRS941.CompanyInformation.QuarterIRSDepartment.FinalDepositDate.GetValueOrDefault(),
                FutureFilingNotRequiredInd = CheckboxType.X
            };
        }

        /// <summary>
        /// Supplies the value for the depositor choice: a bare X checkbox for the less-than-limit
        /// and semiweekly cases, or the monthly group. Unlike MapTypeOfDepositorName, it tests the
        /// amount before looking at the id and has no null guards.
        /// </summary>
        private static object MapTypeOfDepositor(IRS941eFileModel model)
        {
            if (model.IRS941.Part1.TotalTaxesAfterAdjustments > 0 && model.IRS941.Part1.TotalTaxesAfterAdjustments < 2500m)
                return CheckboxType.X;
            // Ids 1 and 3 both return only the checkbox. The semiweekly detail travels in Schedule
            // B instead.
            if (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId.HasValue)
                switch (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId.Value)
                {
                    case 1:
                    case 3:
                        return CheckboxType.X;
                }

            // Reached for id 2, for a null id, or for any other id. It always carries all three
            // monthly liabilities marked as specified, plus the quarter total. For example, id 2
            // with a total tax of 0 lands here.
            return new IRS941SSPRTypeMonthlyScheduleDepositorGrp
            {
                MonthlyScheduleDepositorInd = CheckboxType.X,
                TaxLiabilityMonth1Amt = model.IRS941.Part1.FirstMonthLiability,
                TaxLiabilityMonth1AmtSpecified = true,
                TaxLiabilityMonth2Amt = model.IRS941.Part1.SecondMonthLiability,
                TaxLiabilityMonth2AmtSpecified = true,
                TaxLiabilityMonth3Amt = model.IRS941.Part1.ThirdMonthLiability,
                TaxLiabilityMonth3AmtSpecified = true,
                TotalQuarterTaxLiabilityAmt = model.IRS941.Part1.TotalLiability
            };
        }

        /// <summary>
        /// The result type varies by case: a decimal balance due, a decimal 0 for no balance and no
        /// overpayment, or an overpayment group. The SSPR Item member receives whichever type is
        /// returned.
        /// </summary>
        private static object MapBalnaceDueOrOverpayment(IRS941eFileModel model)
        {
            // A positive balance due wins even if an overpayment is also set.
            if (model.IRS941.Part1.BalanceDue > 0) return model.IRS941.Part1.BalanceDue;
            if (model.IRS941.Part1.Overpayment == 0) return 0m;
            // Only the exact text "Reimburse" requests a refund. Any other value, including null,
            // applies the overpayment to the next return.
            return new IRS941SSPRTypeOverpaymentGrp
            {
                OverpaidAmt = model.IRS941.Part1.Overpayment,
                Item = CheckboxType.X,
                ItemElementName = model.IRS941.Part1.ApplyToNextReturnOrReimburse == "Reimburse" ? ItemChoiceType6.RefundOverpaymentInd : ItemChoiceType6.ApplyOverpaymentNextReturnInd
            };
        }

        /// <summary>
        /// Returns null when the preparer opted out. Otherwise the signature date is the local
        /// current time, and the firm name uses the same CompanyName-or-Name fallback as the
        /// reporting-agent group.
        /// </summary>
        private static object MapPaidPreparer(IRS941eFileModel model)
        {
            if (model.Preparer.DontIncludePreparerInfo) return null;

            return new ReturnHeaderTypePaidPreparerInformationGrp
            {
                PreparerPersonNm = model.Preparer.Name.ToEfilePersonNameType(),
                SignatureDt = DateTime.Now,
                Item = model.Preparer.PINs.PTIN,
                ItemElementName = ItemChoiceType5.PTIN,
                PreparerFirmName = new BusinessNameType { BusinessNameLine1Txt = string.IsNullOrWhiteSpace(model.Preparer.CompanyName) ? model.Preparer.Name.ToEfileBusinessNameType() : model.Preparer.CompanyName.ToEfileBusinessNameType() },
                Item2 = new USAddressType
                {
                    AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                    CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType)System.Enum.Parse(typeof(StateType), model.Preparer.Address.State),
                    ZIPCd = model.Preparer.Address.Zip
                },
                Item3 = model.Preparer.Phone,
                Item3ElementName = Item3ChoiceType.PhoneNum,
                EmailAddressTxt = model.Preparer.Email,
                Item1 = model.Preparer.EIN
            };
        }

        /// <summary>
        /// Reads the third-party permission and designee details from BankInfo. The group is null
        /// unless permission is set, and the designee name passes through ReplaceSpecialCharacters.
        /// </summary>
        private static object MapDiscussWithThirdParty(IRS941eFileModel model)
        {
            if (!model.BankInfo.PermitThirdPartyDiscuss) return null;
            return new ReturnHeaderTypeDiscussWithThirdPartyYesGrp
            {
                DiscussWithThirdPartyYesInd = CheckboxType.X,
                ThirdPartyDesigneeNm = model.BankInfo.ThirdPartyName.ReplaceSpecialCharacters(),
                ThirdPartyDesigneePIN = model.BankInfo.ThirdPartyPIN,
                Item = model.BankInfo.ThirdPartyPhone,
                ItemElementName = ItemChoiceType4.ThirdPartyDesigneePhoneNum
            };
        }

        /// <summary>
        /// Online filers sign with the company's authorized contact and PIN, dated now. Every other
        /// category signs with the preparer's 94x PIN as reporting agent. The branch matches
        /// MapOriginator and MapReportingAgentFiler.
        /// </summary>
        private static object MapPinGroup(IRS941eFileModel model)
        {
            if (model.efilerCategory == Defines.Models.EfilerCategory.None)
                return new ReturnHeaderTypeOnlineFilerPINGrp
                {
                    PersonNm = model.CompanyInformation.IRSAuthorized.ContactName.ToEfilePersonNameType(),
                    PersonTitleTxt = model.CompanyInformation.IRSAuthorized.Title.ReplaceSpecialCharacters(),
                    Item = model.CompanyInformation.Phone,
                    ItemElementName = ItemChoiceType3.DaytimePhoneNum,
                    OnlineFilerPIN = model.CompanyInformation.IRSAuthorized.PIN,
                    SignatureDt = DateTime.Now,
                    JuratDisclosureCd = ReturnHeaderTypeOnlineFilerPINGrpJuratDisclosureCd.ONLINEFILERPIN
                };

            return new ReturnHeaderTypeReportingAgentPINGrp() { PIN = model.Preparer.PINs._94xPIN, RAPINEnteredByCd = ReturnHeaderTypeReportingAgentPINGrpRAPINEnteredByCd.REPORTINGAGENT, JuratDisclosureCd = ReturnHeaderTypeReportingAgentPINGrpJuratDisclosureCd.REPORTINGAGENTPIN };
        }

        /// <summary>
        /// True only for year 2020, quarter 1. It drives the null groups and false Specified flags
        /// in the SSPR map.
        /// </summary>
        private static bool IsFirstQuarter2020(IRS941eFileModel model)
        {
            return model.IRS941.Year == 2020 && model.IRS941.Quarter == 1;
        }
    }
}
