/*
 * Builds a quarterly 941 e-file Return from an IRS941eFileModel by registering AutoMapper maps on
 * the static Mapper and supplying helper methods for the parts that need branching. Config must
 * run before any Mapper.Map call to these target types. The Return map pulls in the header and
 * return-data maps, and those in turn call the helpers below. Helpers return null to leave an
 * optional group out of the output. Several helpers return object because the target field is a
 * choice slot that accepts different types. The helpers branch on the same efilerCategory,
 * depositor type and tax total, so the related branches must stay in step.
 */
using System;
using AutoMapper;
using RalmeVia.Module.PRPay17.eFiles._941;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.eFilesMappings
{
    public class IRS941PReFileMapping
    {
        /// <summary>
        /// Depositor type ids compared with QuarterIRSDepartment.TypeOfDepositorId. Only
        /// SemiweeklyDepositor gets a Schedule B (see MapScheduleB), and NextDayDepositor is
        /// reported with the less-than-limit choice name.
        /// </summary>
        private const int SemiweeklyDepositor = 1;
        private const int MonthlyDepositor = 2;
        private const int NextDayDepositor = 3;

        /// <summary>
        /// Registers every map on the static Mapper, so calling it again re-registers the same
        /// maps. The Return map resolves its header and data with PartResolver for ReturnHeaderType
        /// and ReturnData, so those maps are declared before it.
        /// </summary>
        public static void Config()
        {
            // ReturnTs is the current UTC time in the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss)
            // with "Z" appended, while the signature dates set in the helpers use local
            // DateTime.Now.
            Mapper.CreateMap<IRS941eFileModel, ReturnHeaderType>()
               .ForMember(t => t.ReturnTypeCd, o => o.UseValue(ReturnHeaderTypeReturnTypeCd.Item941))
               .ForMember(t => t.ReturnTs, o => o.MapFrom(s => DateTime.UtcNow.ToString("s") + "Z"))
               .ForMember(t => t.DisasterReliefTxt, o => o.Ignore())
               .ForMember(t => t.ISPNum, o => o.Ignore())
               .ForMember(t => t.SoftwareId, o => o.UseValue("00000000"))
               .ForMember(t => t.SoftwareVersionNum, o => o.MapFrom(s => typeof(IRS941PReFileMapping).Assembly.GetName().Version.ToString()))
               .ForMember(t => t.MultSoftwarePackagesUsedInd, o => o.UseValue(false))
               .ForMember(t => t.Item, o => o.MapFrom(s => string.Format("{0}-{1:D2}", s.IRS941.Year, ((s.IRS941.Quarter * 3)))))
               .ForMember(t => t.ItemElementName, o => o.UseValue(ItemChoiceType1.QuarterEndingDt))
               .ForMember(t => t.Filer, o => o.MapFrom(s => MapFiler(s)))
               .ForMember(t => t.Item1, o => o.MapFrom(s => MapPinGroup(s)))
               .ForMember(t => t.Item2, o => o.MapFrom(s => MapDiscussWithThirdParty(s)))
               .ForMember(t => t.PaidPreparerInformationGrp, o => o.MapFrom(s => MapPaidPreparer(s)))
               .ForMember(t => t.binaryAttachmentCnt, o => o.MapFrom(s => "0"))
               .ForMember(t => t.OriginatorGrp, o => o.MapFrom(s => MapOriginator(s)))
               .ForMember(t => t.ReportingAgent94XFilerGrp, o => o.MapFrom(s => MapReportingAgentFiler(s)));

            // Each filing-security field listed here is ignored, so none of them is filled from
            // the model.
            Mapper.CreateMap<IRS941eFileModel, ReturnHeaderTypeFilingSecurityInformation>()
                  .ForMember(t => t.IPAddress, o => o.Ignore())
                  .ForMember(t => t.IPDt, o => o.Ignore())
                  .ForMember(t => t.IPTm, o => o.Ignore())
                  .ForMember(t => t.IPTimezoneCd, o => o.Ignore())
                  .ForMember(t => t.AtSubmissionFilingDeviceId, o => o.Ignore());

            // documentId keeps the first 29 characters of a new GUID string, which is 36
            // characters long with hyphens. The indicator members are always set to X, and their
            // Specified flags (NoWagesTipsOrOtherPayments, IsSeasonal) decide whether an
            // XmlSerializer writes them. Each amount's Specified flag is forced true, so every
            // amount is written, zeros included.
            Mapper.CreateMap<IRS941eFileModel, IRS941SSPR>()
                .ForMember(t => t.documentId, o => o.MapFrom(s => Guid.NewGuid().ToString().Substring(0, 29)))
                .ForMember(t => t.EmployeeCnt, o => o.MapFrom(s => s.IRS941.Part1.NumberOfEmployeesInThePaidPeriod))
                .ForMember(t => t.WagesNotSubjToSSMedcrTaxInd, o => o.MapFrom(s => CheckboxType.X))
                .ForMember(t => t.WagesNotSubjToSSMedcrTaxIndSpecified, o => o.MapFrom(s => s.IRS941.Part1.NoWagesTipsOrOtherPayments))
                .ForMember(t => t.SocialSecurityWageAndTaxGrp, o => o.MapFrom(s => new IRS941SSPRTypeSocialSecurityWageAndTaxGrp()
                {
                    SocialSecurityTaxCashWagesAmt = s.IRS941.Part1.TaxableSocialSecurityWages,
                    SocialSecurityTaxAmt = s.IRS941.Part1.TaxableSocialSecurityWagesTotal
                }))
                .ForMember(t => t.SocialSecurityTipsAndTaxGrp, o => o.MapFrom(s => new IRS941SSPRTypeSocialSecurityTipsAndTaxGrp()
                {
                    TaxOnSocialSecurityTipsAmt = s.IRS941.Part1.TaxableSocialSecurityTipsTotal,
                    TaxableSocSecTipsAmt = s.IRS941.Part1.TaxableSocialSecurityTips
                }))
                .ForMember(t => t.MedicareWageTipsAndTaxGrp, o => o.MapFrom(s => new IRS941SSPRTypeMedicareWageTipsAndTaxGrp()
                {
                    TaxableMedicareWagesTipsAmt = s.IRS941.Part1.TaxableMedicareWagesTips,
                    TaxOnMedicareWagesTipsAmt = s.IRS941.Part1.TaxableMedicareWagesTipsTotal
                }))
                .ForMember(t => t.AddnlMedicareWageTipsAndTaxGrp, o => o.MapFrom(s => new IRS941SSPRTypeAddnlMedicareWageTipsAndTaxGrp()
                {
                    TxblWageTipsSubjAddnlMedcrAmt = s.IRS941.Part1.TaxableAdditionalMedicareWagesTips,
                    TaxOnWageTipsSubjAddnlMedcrAmt = s.IRS941.Part1.TaxableAdditionalMedicareWagesTipsTotal
                }))
                .ForMember(t => t.TotalSSMdcrTaxAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalSocialSecurityAndMedicare))
                .ForMember(t => t.TotalSSMdcrTaxAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.TaxOnUnreportedTips3121qAmt, o => o.MapFrom(s => s.IRS941.Part1.TaxDueOnUnreportedTips))
                .ForMember(t => t.TaxOnUnreportedTips3121qAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.TotalTaxBeforeAdjustmentAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalTaxesBeforeAdjustments))
                .ForMember(t => t.TotalTaxBeforeAdjustmentAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.CurrentQtrFractionsCentsAmt, o => o.MapFrom(s => s.IRS941.Part1.AdjusmentForFractionsOfCents))
                .ForMember(t => t.CurrentQtrFractionsCentsAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.CurrentQuarterSickPaymentAmt, o => o.MapFrom(s => s.IRS941.Part1.AdjusmentForSickPay))
                .ForMember(t => t.CurrentQuarterSickPaymentAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.CurrQtrTipGrpTermLifeInsAdjAmt, o => o.MapFrom(s => s.IRS941.Part1.AdjusmentForTipsAndGroupTermLifeInsurance))
                .ForMember(t => t.CurrQtrTipGrpTermLifeInsAdjAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.TotalTaxAfterAdjustmentAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalTaxesAfterAdjustments))
                .ForMember(t => t.TotalTaxAfterAdjustmentAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.TotalTaxAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalTaxesAfterAdjustmentsAndCredits))
                .ForMember(t => t.TotalTaxAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.TotalTaxDepositAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter))
                .ForMember(t => t.TotalTaxDepositAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.Item, o => o.MapFrom(s => MapBalnaceDueOrOverpayment(s)))
                .ForMember(t => t.Item1, o => o.MapFrom(s => MapTypeOfDepositor(s)))
                .ForMember(t => t.Item1ElementName, o => o.MapFrom(s => MapTypeOfDepositorName(s)))
                .ForMember(t => t.BusinessClosedGrp, o => o.MapFrom(s => BusinessClosed(s)))
                .ForMember(t => t.SeasonalEmployerInd, o => o.MapFrom(s => CheckboxType.X))
                .ForMember(t => t.SeasonalEmployerIndSpecified, o => o.MapFrom(s => s.IRS941.CompanyInformation.QuarterIRSDepartment.IsSeasonal));

            // Fills the same three Schedule B fields as MapScheduleB, but without its null or
            // depositor-type check. ReturnData below takes Schedule B from MapScheduleB.
            Mapper.CreateMap<IRS941eFileModel, IRS941ScheduleB>()
                .ForMember(t => t.documentId, o => o.MapFrom(s => Guid.NewGuid().ToString().Substring(0, 29)))
                .ForMember(t => t.TaxLiabilityQtrMonthlyDetail, o => o.MapFrom(s => MapTaxLiability(s)))
                .ForMember(t => t.TotalQuarterTaxLiabilityAmt, o => o.MapFrom(s => s.IRS941.ScheduleB.MonthTotal));

            // Schedules D and R are left unset. Schedule B and the payment come back null when
            // MapScheduleB or MapPayment decide they do not apply.
            Mapper.CreateMap<IRS941eFileModel, ReturnData>()
                .ForMember(t => t.IRS941SSPR, o => o.ResolveUsing<PartResolver<IRS941SSPR>>())
                .ForMember(t => t.IRS941ScheduleB, o => o.MapFrom(s => MapScheduleB(s)))
                .ForMember(t => t.IRS941ScheduleD, o => o.Ignore())
                .ForMember(t => t.IRS941ScheduleR, o => o.Ignore())
                .ForMember(t => t.IRSPayment2, o => o.MapFrom(s => MapPayment(s)));

            // AfterMap runs after ReturnHeader and ReturnData are resolved, so it can inspect
            // which optional documents were produced.
            Mapper.CreateMap<IRS941eFileModel, Return>()
                .ForMember(t => t.ReturnHeader, o => o.ResolveUsing<PartResolver<ReturnHeaderType>>())
                .ForMember(t => t.ReturnData, o => o.ResolveUsing<PartResolver<ReturnData>>())
                .AfterMap((m, r) =>
                {
                    // The count starts at 1 for the form itself and adds one for each optional
                    // document present. A semiweekly depositor who also sends a payment gets "3",
                    // and a monthly depositor with no payment gets "1".
                    int cnt = 1;
                    if (r.ReturnData.IRS941ScheduleB != null)
                    {
                        cnt += 1;
                    }
                    if (r.ReturnData.IRSPayment2 != null)
                    {
                        cnt += 1;
                    }
                    r.ReturnData.documentCnt = cnt.ToString();
                });
        }

        /// <summary>
        /// Gives a reporting-agent filer group only for non-employer categories, matching the
        /// branches in MapOriginator and MapPinGroup. Every value comes from the Preparer record.
        /// </summary>
        private static ReturnHeaderTypeReportingAgent94XFilerGrp MapReportingAgentFiler(IRS941eFileModel model)
        {
            if (model.efilerCategory == PreparerCategory.Employer)
            {
                return null;
            }
            var filer = new ReturnHeaderTypeReportingAgent94XFilerGrp
            {
                EIN = model.Preparer.EIN,
                BusinessName = new BusinessNameType()
            };

            filer.Item = new USAddressType
            {
                AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                AddressLine2Txt = string.IsNullOrWhiteSpace(model.Preparer.Address.Urbanization)
                    ? null
                    : model.Preparer.Address.Urbanization.ToEfileStreetAddressLine(),
                CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                StateAbbreviationCd =
                    (StateType)(Enum.Parse(typeof(StateType), model.Preparer.Address.State)),
                ZIPCd = model.Preparer.Address.Zip
            };
            // The business name uses the preparer's company name and falls back to the person's
            // name when the company name is blank.
            string businessNameLine1Txt = string.IsNullOrWhiteSpace(model.Preparer.CompanyName)
                ? model.Preparer.Name.ToEfileBusinessNameType()
                : model.Preparer.CompanyName.ToEfileBusinessNameType();
            filer.BusinessName.BusinessNameLine1Txt = businessNameLine1Txt;

            // A stored NameControl wins. Otherwise the name control is derived from the business
            // name line just built, so both always refer to the same name.
            filer.BusinessNameControlTxt = string.IsNullOrWhiteSpace(model.Preparer.NameControl)
                ? businessNameLine1Txt.ToEFileNameControl() : model.Preparer.NameControl;
            return filer;
        }

        /// <summary>
        /// TypeOfDepositorId is a nullable int, so a missing id also differs from
        /// SemiweeklyDepositor and yields null. ReturnData then has no Schedule B and documentCnt
        /// does not count one.
        /// </summary>
        private static IRS941ScheduleB MapScheduleB(IRS941eFileModel model)
        {
            if (model.IRS941.ScheduleB == null || model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId
                != SemiweeklyDepositor)
            {
                return null;
            }
            return new IRS941ScheduleB()
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                TaxLiabilityQtrMonthlyDetail = MapTaxLiability(model),
                TotalQuarterTaxLiabilityAmt = model.IRS941.ScheduleB.MonthTotal,
            };

        }

        /// <summary>
        /// An Employer category gets EFIN "000000" and originator type value 1. Every other
        /// category uses the preparer's EFIN and value 2.
        /// </summary>
        private static ReturnHeaderTypeOriginatorGrp MapOriginator(IRS941eFileModel s)
        {
            return new ReturnHeaderTypeOriginatorGrp
            {
                EFIN = s.efilerCategory == PreparerCategory.Employer ? "000000" : s.Preparer.PINs.EFIN,
                OriginatorTypeCd = (OriginatorType)(s.efilerCategory == PreparerCategory.Employer ? 1 : 2)
            };
        }

        /// <summary>
        /// The filer is always the company, even when an agent prepares the return. The name
        /// control comes from ControlName upper-cased and is not derived from the name as the
        /// agent's is.
        /// </summary>
        private static ReturnHeaderTypeFiler MapFiler(IRS941eFileModel s)
        {
            return new ReturnHeaderTypeFiler
            {
                BusinessName = new BusinessNameType
                {
                    BusinessNameLine1Txt = s.CompanyInformation.CompanyName.ToEfileBusinessNameType(),
                },
                BusinessNameControlTxt = s.CompanyInformation.ControlName.ToUpper(),
                EIN = s.CompanyInformation.EIN,
                Item = new USAddressType
                {
                    AddressLine1Txt = s.CompanyInformation.IRSAddress.Street.ToEfileStreetAddressLine(),
                    CityNm = s.CompanyInformation.IRSAddress.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType)(Enum.Parse(typeof(StateType), s.CompanyInformation.IRSAddress.State)),
                    ZIPCd = s.CompanyInformation.IRSAddress.Zip
                }
            };
        }

        /// <summary>
        /// Returns null, which drops the payment document, when either the 941 amount or the bank
        /// payment amount is zero.
        /// </summary>
        private static object MapPayment(IRS941eFileModel model)
        {
            if (model._941PRAmount == 0 || model.BankInfo.PaymentAmount == 0)
            {
                return null;
            }

            DateTime date;

            // A payment date that does not parse falls back to the current local date and time
            // instead of failing the mapping.
            if (!DateTime.TryParse(model.BankInfo.PaymentDate, out date))
            {
                date = DateTime.Now;
            }

            // Checking accounts map to Item26 and every other account type maps to Item36.
            return new IRSPayment2
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                RoutingTransitNum = model.BankInfo.RoutingNumber,
                BankAccountNum = model.BankInfo.AccountNumber,
                BankAccountTypeCd = (BankAccountType)(model.BankInfo.AccountType == Models.BankAccountType.Checking
                    ? BankAccountType.Item26
                    : BankAccountType.Item36),
                PaymentAmt = model.BankInfo.PaymentAmount,
                RequestedPaymentDt = date,
                TaxpayerDaytimePhoneNum = model.BankInfo.TaxpayerDayTimePhone
            };
        }

        /// <summary>
        /// Turns Schedule B's month array into monthly detail records, each holding one daily entry
        /// per amount. Every day's amount is included, zeros as well.
        /// </summary>
        private static IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail[] MapTaxLiability(IRS941eFileModel model)
        {
            var data = new System.Collections.Generic.List<IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail>();

            for (int i = 0; i < model.IRS941.ScheduleB.Months.Length; i++)
            {
                var month = model.IRS941.ScheduleB.Months[i];

                var dly = new System.Collections.Generic.List<IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail>();
                // DayNum is the 1-based position in Amounts: Amounts[0] becomes "1", and a
                // 31-entry month yields days "1" to "31".
                for (int j = 0; j < month.Amounts.Length; j++)
                {
                    dly.Add(new IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail()
                    {
                        DayNum = (j + 1).ToString(),
                        TaxLiabilityAmt = month.Amounts[j],
                    });
                }

                // Index 0 maps to the first month of the quarter and 1 to the second. Any later
                // index, including a fourth array entry, maps to the third month.
                data.Add(new IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail()
                {
                    MonthOfQuarterCd = i == 0 ? IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.FirstMonthOfQuarter : (i == 1 ?
                    IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.SecondMonthOfQuarter : IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.ThirdMonthOfQuarter),
                    TotalTaxLiabilityAmt = month.Total,
                    DailyTaxLiabilityDetail = dly.ToArray()
                });
            }

            return data.ToArray();
        }

        /// <summary>
        /// Gives the element name for the choice value that MapTypeOfDepositor returns, so the two
        /// must branch the same way. When semiweekly returns X, the name here tells which indicator
        /// the X means.
        /// </summary>
        private static object MapTypeOfDepositorName(
            IRS941eFileModel model)
        {
            // With no department details at all, no choice name is given, even when the total would
            // fall in the under-limit range.
            if ((model == null) || (((model.IRS941 == null) || (model.IRS941.CompanyInformation == null)) || (model.IRS941.CompanyInformation.QuarterIRSDepartment == null)))
            {
                return null;
            }
            // The range is strict: a total of 2499.99 takes the less-than-limit name, while
            // exactly 0.00 or 2500.00 falls through to the depositor type.
            if ((model.IRS941.Part1.TotalTaxesAfterAdjustments > 0.00M) && (model.IRS941.Part1.TotalTaxesAfterAdjustments < 2500.00M))
            {
                return Item1ChoiceType.TotalTaxLessThanLimitAmtInd;
            }
            int? nullable = model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId;
            if (nullable.HasValue)
            {
                switch (nullable.GetValueOrDefault())
                {
                    case SemiweeklyDepositor:
                        {
                            return Item1ChoiceType.SemiweeklyScheduleDepositorInd;
                        }
                    case MonthlyDepositor:
                        {
                            return Item1ChoiceType.MonthlyScheduleDepositorGrp;
                        }
                    case NextDayDepositor:
                        {
                            return Item1ChoiceType.TotalTaxLessThanLimitAmtInd;
                        }
                }
            }
            // A missing or unrecognised depositor id is treated as a monthly depositor, matching
            // the monthly group object built in MapTypeOfDepositor.
            return Item1ChoiceType.MonthlyScheduleDepositorGrp;

        }

        /// <summary>
        /// Adds the business-closed group only for a final return. A null FinalDepositDate becomes
        /// default(DateTime), not an omitted date.
        /// </summary>
        private static object BusinessClosed(IRS941eFileModel model)
        {
            if (!model.IRS941.CompanyInformation.QuarterIRSDepartment.IsFinalReturn)
            {
                return null;
            }

            return new IRS941SSPRTypeBusinessClosedGrp()
            {
                FinalWagesPaidDt = model.IRS941.CompanyInformation.QuarterIRSDepartment.FinalDepositDate.GetValueOrDefault(),
                FutureFilingNotRequiredInd = CheckboxType.X,
            };
        }

        /// <summary>
        /// Returns a plain X for an under-limit total, a semiweekly depositor or a next-day
        /// depositor. The meaning of that X comes from MapTypeOfDepositorName. Any other case,
        /// including a null id, builds the monthly group with the three month liabilities and the
        /// quarter total.
        /// </summary>
        private static object MapTypeOfDepositor(IRS941eFileModel model)
        {
            if ((model.IRS941.Part1.TotalTaxesAfterAdjustments > 0.00M) && (model.IRS941.Part1.TotalTaxesAfterAdjustments < 2500.00M))
            {
                return CheckboxType.X;
            }
            int? nullable = model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId;
            if (nullable.HasValue)
            {
                switch (nullable.GetValueOrDefault())
                {
                    case SemiweeklyDepositor:
                    case NextDayDepositor:
                        {
                            return CheckboxType.X;
                        }
                }
            }
            return new IRS941SSPRTypeMonthlyScheduleDepositorGrp()
            {
                MonthlyScheduleDepositorInd = CheckboxType.X,
                TaxLiabilityMonth1Amt = model.IRS941.Part1.FirstMonthLiability,
                TaxLiabilityMonth1AmtSpecified = true,
                TaxLiabilityMonth2Amt = model.IRS941.Part1.SecondMonthLiability,
                TaxLiabilityMonth2AmtSpecified = true,
                TaxLiabilityMonth3Amt = model.IRS941.Part1.ThirdMonthLiability,
                TaxLiabilityMonth3AmtSpecified = true,
                TotalQuarterTaxLiabilityAmt = model.IRS941.Part1.TotalLiability,
            };

        }

        /// <summary>
        /// The Item slot receives one of three shapes. A positive balance due is returned as that
        /// amount. A zero overpayment is returned as decimal zero. Otherwise an overpayment group
        /// is returned.
        /// </summary>
        private static object MapBalnaceDueOrOverpayment(IRS941eFileModel model)
        {
            if (model.IRS941.Part1.BalanceDue > 0)
            {
                return model.IRS941.Part1.BalanceDue;
            }
            if (model.IRS941.Part1.Overpayment == 0)
            {
                return 0M;
            }

            // Only the exact, case-sensitive text "Reimburse" selects a refund. Any other value
            // applies the overpayment to the next return.
            return new IRS941SSPRTypeOverpaymentGrp()
            {
                OverpaidAmt = model.IRS941.Part1.Overpayment,
                Item = CheckboxType.X,
                ItemElementName = model.IRS941.Part1.ApplyToNextReturnOrReimburse == "Reimburse"
                ? ItemChoiceType6.OverpaymentReimbursedInd : ItemChoiceType6.OverpaymentAppliedTo941NextReturnInd
            };

        }

        /// <summary>
        /// Returns null, which omits the paid-preparer group, unless IncludePreparerInfo is set.
        /// The firm name uses the same company-or-person fallback as MapReportingAgentFiler, and
        /// SignatureDt is the local time of mapping.
        /// </summary>
        private static object MapPaidPreparer(IRS941eFileModel model)
        {
            if (!model.Preparer.IncludePreparerInfo)
            {
                return null;
            }
            return new ReturnHeaderTypePaidPreparerInformationGrp
            {
                PreparerPersonNm = model.Preparer.Name.ToEfilePersonNameType(),
                SignatureDt = DateTime.Now,
                Item = model.Preparer.PINs.PTIN,
                ItemElementName = ItemChoiceType5.PTIN,
                PreparerFirmName = new BusinessNameType
                {
                    BusinessNameLine1Txt = string.IsNullOrWhiteSpace(model.Preparer.CompanyName)
                    ? model.Preparer.Name.ToEfileBusinessNameType()
                    : model.Preparer.CompanyName.ToEfileBusinessNameType(),
                },
                Item2 = new USAddressType
                {
                    AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                    CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd =
                        (StateType)(Enum.Parse(typeof(StateType), model.Preparer.Address.State)),
                    ZIPCd = model.Preparer.Address.Zip
                },
                Item3 = model.Preparer.Phone,
                Item3ElementName = Item3ChoiceType.PhoneNum,
                EmailAddressTxt = model.Preparer.Email,
                Item1 = model.Preparer.EIN
            };
        }

        /// <summary>
        /// Adds the third-party designee group only when PermitThirdPartyDiscuss is set. The
        /// designee's name, PIN and phone are read from BankInfo.
        /// </summary>
        private static object MapDiscussWithThirdParty(IRS941eFileModel model)
        {
            if (!model.BankInfo.PermitThirdPartyDiscuss)
            {
                return null;
            }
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
        /// Employers sign with an online filer PIN group built from the IRS-authorized contact and
        /// the company phone. Every other category signs with a reporting-agent PIN group holding
        /// the preparer's _94xPIN, consistent with the agent filer and originator set elsewhere.
        /// </summary>
        private static object MapPinGroup(IRS941eFileModel model)
        {
            if (model.efilerCategory == PreparerCategory.Employer)
            {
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
            }
            return new ReturnHeaderTypeReportingAgentPINGrp
            {
                JuratDisclosureCd = ReturnHeaderTypeReportingAgentPINGrpJuratDisclosureCd.REPORTINGAGENTPIN,
                PIN = model.Preparer.PINs._94xPIN,
                RAPINEnteredByCd = ReturnHeaderTypeReportingAgentPINGrpRAPINEnteredByCd.REPORTINGAGENT
            };

        }
    }
}
