/*
 * Builds the object graph of one quarterly 941 electronic return from an IRS941eFileModel, ready
 * to be serialized. Map is the only public entry point. It fills the header, then the return data,
 * and then counts the documents that ended up in the return data, so the count has to come last.
 * The filer category decides much of the header: software developers get an online filer PIN group
 * and no reporting agent block, while other categories get a reporting agent PIN group and the
 * preparer's EFIN. The main form is always present; Schedule B, the final payroll statement and
 * the payment are added only when the model calls for them and are null otherwise.
 */
namespace RalmeVia.Module.PRPay22.eFilesMappings
{
    using RalmeVia.Module.PRPay22.Data.Entities;
    using RalmeVia.Module.PRPay22.Data.Enums;
    using RalmeVia.Module.PRPay22.eFiles;
    using RalmeVia.Module.PRPay22.eFiles._941;
    using RalmeVia.Module.PRPay22.Models.IRS94X.IRS941;
    using RalmeVia.Utils;
    using RalmeVia.Utils.Extensions;
    using RalmeVia.Utils.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using IRS941ScheduleB = RalmeVia.Module.PRPay22.eFiles._941.IRS941ScheduleB;

    /// <summary>
    /// Stateless mapper. Every member is static and reads only the model, the clock, fresh GUIDs
    /// and a few helpers, so calls do not depend on each other.
    /// </summary>
    public class IRS941PReFileMapping
    {
        /// <summary>
        /// Returns a fully built Return. Any missing nested model object or unparsable state code
        /// throws out of this call, and no partial return is produced.
        /// </summary>
        public static Return Map(IRS941eFileModel model)
        {
            var taxReturn = new Return();
            taxReturn.ReturnHeader = MapHeader(model);
            taxReturn.ReturnData = MapReturnData(model);
            // This must run after ReturnData is assigned, because CountDocuments reads which
            // optional documents were set to non-null.
            taxReturn.ReturnData.documentCnt = CountDocuments(taxReturn);

            return taxReturn;
        }

        /// <summary>
        /// Builds the header. The filer category selects which PIN group, originator type and agent
        /// block go in, and PermitThirdPartyDiscuss decides whether the third-party designee group
        /// is present.
        /// </summary>
        private static ReturnHeaderType MapHeader(IRS941eFileModel model)
        {
            var ret = new ReturnHeaderType() { ReturnTypeCd = ReturnHeaderTypeReturnTypeCd.Item941 };
            var dt = DateTime.Now;
            dt = dt.ToLocalTime();
            // The "K" specifier appends the local UTC offset because the value has local kind, so
            // the timestamp carries its zone.
            ret.ReturnTs = dt.ToString("yyyy-MM-ddTHH:mm:ssK");
            ret.binaryAttachmentCnt = "0";
            ret.SoftwareId = "00000000";
            // The software version comes from the version of the assembly that holds this mapper,
            // so it changes whenever the assembly version is bumped.
            ret.SoftwareVersionNum = typeof(IRS941PReFileMapping).Assembly.GetName().Version.ToString();
            ret.MultSoftwarePackagesUsedInd = false;
            // The quarter ending month is Quarter * 3, padded to two digits by "D2". For example,
            // Quarter 2 gives month "06", so Item becomes the year followed by "-06". Quarter 4
            // gives "12".
            ret.Item = $"{model.IRS941.Year}-{(model.IRS941.Quarter * 3):D2}";
            ret.ItemElementName = ItemChoiceType1.QuarterEndingDt;

            // Enum.Parse needs the state text to match a StateType member name exactly. A null
            // value throws ArgumentNullException and an unknown name throws ArgumentException. The
            // same rule applies to every address built in this class. TradeName is left null when
            // CommercialName is blank.
            ret.Filer = new ReturnHeaderTypeFiler
            {
                BusinessName = new BusinessNameType { BusinessNameLine1Txt = model.CompanyInformation.CompanyName.ToEfileBusinessNameType() },
                BusinessNameControlTxt = model.CompanyInformation.ControlName.ToUpper(),
                EIN = model.CompanyInformation.EIN,
                TradeName = string.IsNullOrWhiteSpace(model.CompanyInformation.CommercialName) ? null : new BusinessNameType { BusinessNameLine1Txt = model.CompanyInformation.CommercialName.ToEfileBusinessNameType() },
                Item = new USAddressType 
                { 
                    AddressLine1Txt = model.CompanyInformation.IRSAddress.Street.ToEfileStreetAddressLine(),
                    CityNm = model.CompanyInformation.IRSAddress.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType) Enum.Parse(typeof(StateType), model.CompanyInformation.IRSAddress.State),
                    ZIPCd = model.CompanyInformation.IRSAddress.Zip
                }
            };
            // Item1 holds one of two unrelated group types, so the first branch is cast to object
            // to give the conditional a common type. Every category other than SoftwareDeveloper
            // takes the reporting agent PIN path and needs model.Preparer.PINs to be set.
            ret.Item1 = model.efilerCategory != eFilerCategory.SoftwareDeveloper ? 
                (object) new ReturnHeaderTypeReportingAgentPINGrp 
                { 
                    JuratDisclosureCd = ReturnHeaderTypeReportingAgentPINGrpJuratDisclosureCd.REPORTINGAGENTPIN,
                    PIN = model.Preparer.PINs._94xPIN,
                    RAPINEnteredByCd = ReturnHeaderTypeReportingAgentPINGrpRAPINEnteredByCd.REPORTINGAGENT
                } :
                new ReturnHeaderTypeOnlineFilerPINGrp
                {
                    PersonNm = model.CompanyInformation.IRSAuthorized.ContactName.ToEfilePersonNameType(),
                    PersonTitleTxt = model.CompanyInformation.IRSAuthorized.Title.ReplaceSpecialCharacters(),
                    Item = model.CompanyInformation.Phone,
                    ItemElementName = ItemChoiceType3.DaytimePhoneNum,
                    OnlineFilerPIN = model.CompanyInformation.IRSAuthorized.PIN,
                    SignatureDt = DateTime.Now,
                    JuratDisclosureCd = ReturnHeaderTypeOnlineFilerPINGrpJuratDisclosureCd.ONLINEFILERPIN
                };

            // Item2 is null when third-party discussion is not permitted, so the designee fields
            // are read only when the flag is set.
            ret.Item2 = model.BankInfo.PermitThirdPartyDiscuss ? new ReturnHeaderTypeDiscussWithThirdPartyYesGrp
            {
                DiscussWithThirdPartyYesInd = CheckboxType.X,
                ThirdPartyDesigneeNm = model.BankInfo.ThirdPartyName.ReplaceSpecialCharacters(),
                ThirdPartyDesigneePIN = model.BankInfo.ThirdPartyPIN,
                Item = model.BankInfo.ThirdPartyPhone,
                ItemElementName = ItemChoiceType4.ThirdPartyDesigneePhoneNum
            } : null;
            // Null unless the category is ReportingAgent and preparer information is not
            // suppressed; see MapPaidPreparer.
            ret.PaidPreparerInformationGrp = MapPaidPreparer(model);

            // Both the EFIN and the originator type switch on the same SoftwareDeveloper test. For
            // any other category, model.Preparer.PINs must be present.
            ret.OriginatorGrp = new ReturnHeaderTypeOriginatorGrp
            {
                EFIN = model.efilerCategory == eFilerCategory.SoftwareDeveloper ? "000000" : model.Preparer.PINs.EFIN,
                OriginatorTypeCd = model.efilerCategory == eFilerCategory.SoftwareDeveloper ? OriginatorType.SOFTWAREDEVELOPER : OriginatorType.TAXRETURNPREPARER
            };
            // Null for software developers. Otherwise it carries the preparer's EIN, name and
            // address.
            ret.ReportingAgent94XFilerGrp = MapReportingAgentFiler(model);

            // The external IP lookup and the two device id calls run every time a header is built.
            // The date and the time are read from the clock in separate calls.
            ret.FilingSecurityInformation = new ReturnHeaderTypeFilingSecurityInformation
            {
                IPAddress = new IPAddressType { ItemElementName = ItemChoiceType.IPv4AddressTxt, Item = ExternalIPResolver.GetExternalIP() },
                IPDt = DateTime.Now.Date,
                IPDtSpecified = true,
                IPTm = DateTime.Now.ToString("HH:mm:ss"),
                IPTmSpecified = true,
                IPTimezoneCd = TimezoneType.AS,
                IPTimezoneCdSpecified = true,
                AtSubmissionFilingDeviceId = IrsDeviceId.Get(),
                AtSubmissionCreationDeviceId = IrsDeviceId.Get()
            };

            return ret;
        }

        /// <summary>
        /// Collects the four return documents. Three of them may come back null, and CountDocuments
        /// relies on those nulls.
        /// </summary>
        private static ReturnData MapReturnData(IRS941eFileModel model)
        {
            return new ReturnData
            {
                IRS941SSPR = Map941(model),
                IRS941ScheduleB = MapScheduleB(model),
                FinalPayrollInfoStatement = MapFinalPayrollInfoStatement(model),
                IRSPayment2 = MapPayment(model)
            };
        }

        /// <summary>
        /// Copies the Part 1 figures one for one into the 941 document. For most amounts a paired
        /// Specified flag is set to true so that the serializer writes the element. The depositor
        /// and balance choices are delegated to helper methods that must agree with each other.
        /// </summary>
        private static IRS941SSPR Map941(IRS941eFileModel model)
        {
            // The documentId keeps the first 29 of the 36 characters of a hyphenated GUID string,
            // so each call produces a new id. The two checkbox indicators are always X, but their
            // Specified flags come from the model, so those elements appear only when
            // NoWagesTipsOrOtherPayments or IsSeasonal is true.
            var ret = new IRS941SSPR
            {
                documentId = (Guid.NewGuid().ToString().Substring(0,29)),
                EmployeeCnt = model.IRS941.Part1.NumberOfEmployeesInThePaidPeriod.ToString(),
                WagesNotSubjToSSMedcrTaxInd = CheckboxType.X,
                WagesNotSubjToSSMedcrTaxIndSpecified = model.IRS941.Part1.NoWagesTipsOrOtherPayments,
                SocialSecurityWageAndTaxGrp = new IRS941SSPRTypeSocialSecurityWageAndTaxGrp { SocialSecurityTaxCashWagesAmt = model.IRS941.Part1.TaxableSocialSecurityWages, SocialSecurityTaxAmt = model.IRS941.Part1.TaxableSocialSecurityWagesTotal },
                SSWageTaxQlfySickLeaveGrp = new IRS941SSPRTypeSSWageTaxQlfySickLeaveGrp { SocialSecurityQlfyPdSLWageAmt = model.IRS941.Part1.QualifiedSickLeaveWages, SocialSecurityQlfyPdSLTaxAmt = model.IRS941.Part1.QualifiedSickLeaveWagesTotal },
                SSWageTaxQlfyFamilyLeaveGrp = new IRS941SSPRTypeSSWageTaxQlfyFamilyLeaveGrp { SocialSecurityQlfyPdFMLWageAmt = model.IRS941.Part1.QualifiedFamilyLeaveWages, SocialSecurityQlfyPdFMLTaxAmt = model.IRS941.Part1.QualifiedFamilyLeaveWagesTotal },
                SocialSecurityTipsAndTaxGrp = new IRS941SSPRTypeSocialSecurityTipsAndTaxGrp { TaxOnSocialSecurityTipsAmt = model.IRS941.Part1.TaxableSocialSecurityTipsTotal, TaxableSocSecTipsAmt = model.IRS941.Part1.TaxableSocialSecurityTips },
                MedicareWageTipsAndTaxGrp = new IRS941SSPRTypeMedicareWageTipsAndTaxGrp { TaxableMedicareWagesTipsAmt = model.IRS941.Part1.TaxableMedicareWagesTips, TaxOnMedicareWagesTipsAmt = model.IRS941.Part1.TaxableMedicareWagesTipsTotal },
                AddnlMedicareWageTipsAndTaxGrp = new IRS941SSPRTypeAddnlMedicareWageTipsAndTaxGrp { TxblWageTipsSubjAddnlMedcrAmt = model.IRS941.Part1.TaxableAdditionalMedicareWagesTips, TaxOnWageTipsSubjAddnlMedcrAmt = model.IRS941.Part1.TaxableAdditionalMedicareWagesTipsTotal },
                TotalSSMdcrTaxAmt = model.IRS941.Part1.TotalSocialSecurityAndMedicare,
                TotalSSMdcrTaxAmtSpecified = true,
                TaxOnUnreportedTips3121qAmt = model.IRS941.Part1.TaxDueOnUnreportedTips,
                TaxOnUnreportedTips3121qAmtSpecified = true,
                TotalTaxBeforeAdjustmentAmt = model.IRS941.Part1.TotalTaxesBeforeAdjustments,
                TotalTaxBeforeAdjustmentAmtSpecified = true,
                CurrentQtrFractionsCentsAmt = model.IRS941.Part1.AdjusmentForFractionsOfCents,
                CurrentQtrFractionsCentsAmtSpecified = true,
                CurrentQuarterSickPaymentAmt = model.IRS941.Part1.AdjusmentForSickPay,
                CurrentQuarterSickPaymentAmtSpecified = true,
                CurrQtrTipGrpTermLifeInsAdjAmt = model.IRS941.Part1.AdjusmentForTipsAndGroupTermLifeInsurance,
                CurrQtrTipGrpTermLifeInsAdjAmtSpecified = true,
                TotalTaxAfterAdjustmentAmt = model.IRS941.Part1.Line10,
                TotalTaxAfterAdjustmentAmtSpecified = true,
                NrfdblCrQlfySLFMLWagesAmt = model.IRS941.Part1.Line11B,
                NrfdblCrQlfySLFMLWagesAmtSpecified = true,
                NrfdblEmplRtntnCrCOVIDAmt = model.IRS941.Part1.Line11C,
                NrfdblEmplRtntnCrCOVIDAmtSpecified = true,
                NrfdblCrQlfySLFMLWagesAftrAmt = model.IRS941.Part1.Line11D,
                NrfdblCrQlfySLFMLWagesAftrAmtSpecified = true,
                NrfdblCOBRAPremiumSubsidyAmt = model.IRS941.Part1.Line11E,
                NrfdblCOBRAPremiumSubsidyAmtSpecified = true,
                COBRAPremiumSubsidyRcpntCnt = model.IRS941.Part1.Line11F.ToString(),
                TotalNonrefundableCreditsAmt = model.IRS941.Part1.Line11G,
                TotalNonrefundableCreditsAmtSpecified = true,
                TotalTaxAmt = model.IRS941.Part1.Line12,
                TotalTaxDepositAmt = model.IRS941.Part1.Line13A,
                TotalTaxDepositAmtSpecified = true,
                DeferredPaymentEmplrShrSSTAmt = model.IRS941.Part1.Line13B,
                DeferredPaymentEmplrShrSSTAmtSpecified = true,
                RfdblCrQlfySLFMLWagesAmt = model.IRS941.Part1.Line13C,
                RfdblCrQlfySLFMLWagesAmtSpecified = true,
                RfdblEmplRtntnCrCOVIDAmt = model.IRS941.Part1.Line13D,
                RfdblEmplRtntnCrCOVIDAmtSpecified = true,
                RfdblCrQlfySLFMLWagesAftrAmt = model.IRS941.Part1.Line13E,
                RfdblCrQlfySLFMLWagesAftrAmtSpecified = true,
                RfdblCOBRAPremiumSubsidyAmt = model.IRS941.Part1.Line13F,
                RfdblCOBRAPremiumSubsidyAmtSpecified = true,
                TotalPaymentRefundableCrAmt = model.IRS941.Part1.Line13G,
                TotalPaymentRefundableCrAmtSpecified = true,
                TotAdvncPymtEmplrCrReqQtrAmt = model.IRS941.Part1.Line13H,
                TotAdvncPymtEmplrCrReqQtrAmtSpecified = true,
                NetTotalPaymentRefundableCrAmt = model.IRS941.Part1.Line13I,
                NetTotalPaymentRefundableCrAmtSpecified = true,
                Item = MapBalanceDueOrOverpayment(model),
                Item1 = MapTypeOfDepositor(model),
                Item1ElementName = MapTypeOfDepositorName(model),
                BusinessClosedGrp = BusinessClosed(model),
                SeasonalEmployerInd = CheckboxType.X,
                SeasonalEmployerIndSpecified = model.IRS941.CompanyInformation.QuarterIRSDepartment.IsSeasonal
            };

            // Part 3 is optional in the model. When it is null, none of these amounts, Items or
            // ItemsElementName are assigned.
            if (model.IRS941.Part3 != null)
            {
                ret.QHPExpnssSSQlfyPdSLWageAmt = model.IRS941.Part3.QualifiedHealthPlanSickLeave;
                ret.QHPExpnssSSQlfyPdSLWageAmtSpecified = true;
                ret.QHPExpnssSSQlfyPdFMLWageAmt = model.IRS941.Part3.QualifiedHealthPlanFamilyLeave;
                ret.QHPExpnssSSQlfyPdFMLWageAmtSpecified = true;
                ret.QlfyWgsPdRtnEmplCOVIDAmt = model.IRS941.Part3.QualifiedWagesEmployeeRetentionCredit;
                ret.QlfyWgsPdRtnEmplCOVIDAmtSpecified = true;
                ret.QHPExpnssWgsPdRtnEmplCOVIDAmt = model.IRS941.Part3.QualifiedHealthPlanOnLine21;
                ret.QHPExpnssWgsPdRtnEmplCOVIDAmtSpecified = true;
                // Lines 23 to 28 are the choice elements of the 941 type's Items, each named in ItemsElementName.
                ret.Items = new[] { model.IRS941.Part3.CreditForm5884C, model.IRS941.Part3.QualifiedWagesPaidMarch13, model.IRS941.Part3.WagesReportedLine24, model.IRS941.Part3.Line26, model.IRS941.Part3.Line27, model.IRS941.Part3.Line28 };
                // ItemsElementName is read position by position against Items, so both arrays must
                // keep the same length (six) and the same order.
                ret.ItemsElementName = new[] { ItemsChoiceType.QlfySLWgsAftrAmt, ItemsChoiceType.QHPExpnssQlfySLWgsAftrAmt, ItemsChoiceType.CrtnBrgnAgrmtQlfySLWgsAftrAmt, ItemsChoiceType.QlfyFMLWgsAftrAmt, ItemsChoiceType.QHPExpnssQlfyFMLWgsAftrAmt, ItemsChoiceType.CrtnBrgnAgrmtQlfyFMLWgsAftrAmt };
            }
               
            return ret;
        }

        /// <summary>
        /// Returns the number of documents in ReturnData as text. It starts at one for the main 941
        /// form, which is always present, and adds one for each optional document that is non-null.
        /// </summary>
        private static string CountDocuments(Return taxReturn)
        {
            // Worked example: with Schedule B and a payment but no final statement, the count is 1
            // + 1 + 1 = 3, returned as "3".
            int count = 1;
            if (taxReturn.ReturnData.IRS941ScheduleB != null)
                count++;
            if (taxReturn.ReturnData.IRSPayment2 != null)
                count++;
            if (taxReturn.ReturnData.FinalPayrollInfoStatement != null)
                count++;

            return count.ToString();
        }

        /// <summary>
        /// Mapeo del payload de Final Payroll Info Statement
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private static FinalPayrollInfoStatement MapFinalPayrollInfoStatement(IRS941eFileModel model)
        {
            // Built only when IsFinalReturn is true, which is the same flag BusinessClosed checks,
            // so the statement and the closed-business group appear together. It reuses the
            // company's authorized contact and IRS address.
            return model.IRS941.CompanyInformation.QuarterIRSDepartment.IsFinalReturn ? new FinalPayrollInfoStatement
            {
                documentId = (Guid.NewGuid().ToString().Substring(0, 29)),
                PersonNm = model.CompanyInformation.IRSAuthorized.ContactName.ToEfilePersonNameType(),
                Item = new USAddressType
                {
                    AddressLine1Txt = model.CompanyInformation.IRSAddress.Street.ToEfileStreetAddressLine(),
                    CityNm = model.CompanyInformation.IRSAddress.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType) Enum.Parse(typeof(StateType), model.CompanyInformation.IRSAddress.State),
                    ZIPCd = model.CompanyInformation.IRSAddress.Zip
                }
            } : null;
        }

        /// <summary>
        /// Mapeo de la información del Reporting Agent para los Reporting Agents
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private static ReturnHeaderTypeReportingAgent94XFilerGrp MapReportingAgentFiler(IRS941eFileModel model)
        {
            // Software developers have no reporting agent block. The header also gives them the
            // online filer PIN group instead.
            if (model.efilerCategory == eFilerCategory.SoftwareDeveloper)
                return null;

            // BusinessName is created empty here and filled below, once the name to use has been
            // chosen.
            var reportingAgentFiler = new ReturnHeaderTypeReportingAgent94XFilerGrp
            {
                EIN = model.Preparer.EIN,
                BusinessName = new BusinessNameType(),
                Item = new USAddressType
                {
                    AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                    AddressLine2Txt = string.IsNullOrWhiteSpace(model.Preparer.Address.Urbanization) ? null : model.Preparer.Address.Urbanization.ToEfileStreetAddressLine(),
                    CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType) Enum.Parse(typeof(StateType), model.Preparer.Address.State),
                    ZIPCd = model.Preparer.Address.Zip
                }
            };

            // Falls back to the preparer's personal name when CompanyName is blank, in the same
            // way MapPaidPreparer picks the firm name.
            string companyName = string.IsNullOrWhiteSpace(model.Preparer.CompanyName) ?
                model.Preparer.Name.ToEfileBusinessNameType() :
                model.Preparer.CompanyName.ToEfileBusinessNameType();

            reportingAgentFiler.BusinessName.BusinessNameLine1Txt = companyName;
            // An explicit NameControl wins. Otherwise it is derived from the already formatted
            // company name.
            reportingAgentFiler.BusinessNameControlTxt = string.IsNullOrWhiteSpace(model.Preparer.NameControl) ? companyName.ToEFileNameControl() : model.Preparer.NameControl;

            return reportingAgentFiler;
        }

        private static IRS941ScheduleB MapScheduleB(IRS941eFileModel model)
        {
            // The single-element array makes this an equality test against SemiWeekly on a
            // nullable id. A null id, a Monthly or Depository id, or a missing ScheduleB all give
            // null, and CountDocuments then leaves Schedule B out.
            if (model.IRS941.ScheduleB == null || !new int?[] { (int) TypeOfDepositor.SemiWeekly }.Contains(model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId))
                return null;

            return new IRS941ScheduleB
            {
                documentId = (Guid.NewGuid().ToString().Substring(0, 29)),
                TaxLiabilityQtrMonthlyDetail = MapTaxLiability(model),
                TotalQuarterTaxLiabilityAmt = model.IRS941.ScheduleB.MonthTotal
            };
        }

        private static IRSPayment2 MapPayment(IRS941eFileModel model)
        {
            // No payment document is produced when either the 941 amount or the bank payment
            // amount is exactly zero. In that case CountDocuments does not count it.
            if (model._941PRAmount == 0.00M || model.BankInfo.PaymentAmount == 0.00M) 
                return null;

            DateTime paymentDate;
            // TryParse uses the current culture. Any text it cannot read, including null or empty,
            // falls back to the current date and time.
            if (!DateTime.TryParse(model.BankInfo.PaymentDate, out paymentDate))
                paymentDate = DateTime.Now;

            // Checking accounts map to BankAccountType.Item1, and every other account type maps to
            // Item2.
            return new IRSPayment2
            {
                documentId = (Guid.NewGuid().ToString().Substring(0, 29)),
                RoutingTransitNum = model.BankInfo.RoutingNumber,
                BankAccountNum = model.BankInfo.AccountNumber,
                BankAccountTypeCd = model.BankInfo.AccountType == AccountType.Checking ? BankAccountType.Item1 : BankAccountType.Item2,
                PaymentAmt = model.BankInfo.PaymentAmount,
                RequestedPaymentDt = paymentDate,
                TaxpayerDaytimePhoneNum = model.BankInfo.TaxpayerDayTimePhone
            };
        }

        /// <summary>
        /// Turns Schedule B into one monthly detail per entry in Months. Each month lists every
        /// daily amount, including zeros, with its day number.
        /// </summary>
        private static IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail[] MapTaxLiability(IRS941eFileModel model)
        {
            var ret = new List<IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail>();

            for (int m = 0; m < model.IRS941.ScheduleB.Months.Length; m++)
            {
                MonthData currentMonth = model.IRS941.ScheduleB.Months[m];
                List<IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail> taxDetails = new List<IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail>();
                // DayNum is the 1-based array position. For example, Amounts[14] becomes DayNum
                // "15", so the Amounts array must be indexed by day of month starting at index 0.
                for (int d = 0; d < currentMonth.Amounts.Length; d++)
                {
                    taxDetails.Add(new IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail
                    {
                        DayNum = (d + 1).ToString(),
                        TaxLiabilityAmt = currentMonth.Amounts[d]
                    });
                }

                // Month index 0 gives Item01 and index 1 gives Item02. Any index of 2 or above
                // gives Item03, so a fourth month entry would also be coded as the third month.
                ret.Add(new IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail
                {
                    TotalTaxLiabilityAmt = currentMonth.Total,
                    MonthOfQuarterCd = m == 0 ? IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.Item01 :
                        (m == 1 ? IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.Item02 :
                        IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.Item03),
                    DailyTaxLiabilityDetail = taxDetails.ToArray()
                });
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Returns the element name for the Item1 value that MapTypeOfDepositor builds. Both
        /// methods apply the same Line10 test first, so the name and the value stay paired.
        /// </summary>
        private static Item1ChoiceType MapTypeOfDepositorName(IRS941eFileModel model)
        {
            // The under-limit case needs Line10 strictly between 0 and 2500. For example, 2499.99
            // takes it whatever the depositor type, while 0.00 or 2500.00 fall through to the
            // depositor switch.
            if (model.IRS941.Part1.Line10 > 0.00M && model.IRS941.Part1.Line10 < 2500)
                return Item1ChoiceType.TotalTaxLessThanLimitAmtInd;

            switch (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId)
            {
                case (int) TypeOfDepositor.SemiWeekly:
                    return Item1ChoiceType.SemiweeklyScheduleDepositorInd;
                case (int) TypeOfDepositor.Monthly:
                    return Item1ChoiceType.MonthlyScheduleDepositorGrp;
                // Any id other than 1 or 2 maps to the under-limit indicator, which pairs with
                // the checkbox MapTypeOfDepositor returns for those ids.
                default: // Default (shouldn't ever get here) Type of Depositor Depository
                case 3:
                    return Item1ChoiceType.TotalTaxLessThanLimitAmtInd;
            }
        }

        /// <summary>
        /// Present only for a final return. A missing FinalDepositDate becomes the default DateTime
        /// value rather than being left out.
        /// </summary>
        private static IRS941SSPRTypeBusinessClosedGrp BusinessClosed(IRS941eFileModel model)
        {
            if (!model.IRS941.CompanyInformation.QuarterIRSDepartment.IsFinalReturn)
                return null;

            return new IRS941SSPRTypeBusinessClosedGrp
            {
                FinalWagesPaidDt = model.IRS941.CompanyInformation.QuarterIRSDepartment.FinalDepositDate.GetValueOrDefault(),
                FutureFilingNotRequiredInd = CheckboxType.X
            };
        }

        /// <summary>
        /// Builds the Item1 value for the 941 document: either a plain checkbox or a monthly
        /// schedule group carrying the three month liabilities and their total.
        /// </summary>
        private static object MapTypeOfDepositor(IRS941eFileModel model)
        {
            // This must stay identical to the test in MapTypeOfDepositorName, or the checkbox
            // would be paired with a different element name.
            if (model.IRS941.Part1.Line10 > 0.00M && model.IRS941.Part1.Line10 < 2500)
                return CheckboxType.X;

            // Ids 1 and 3 and any unknown id produce a plain checkbox, and id 2 produces the
            // monthly group; MapTypeOfDepositorName pairs id 2 with the monthly group name, so
            // both methods must change together.
            switch (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId)
            {
                case (int) TypeOfDepositor.SemiWeekly:
                case 3: // Depository 
                default: // Default (shouldn't ever get here) Type of Depositor Depository
                    return CheckboxType.X;
                case (int) TypeOfDepositor.Monthly:
                    // Only the Monthly id carries amounts. Its three monthly liabilities are
                    // copied from Part 1 along with TotalLiability.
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
        }

        /// <summary>
        /// Returns a decimal balance due, a boxed zero, or an overpayment group. The caller stores
        /// the result in the object-typed Item.
        /// </summary>
        private static object MapBalanceDueOrOverpayment(IRS941eFileModel model)
        {
            // A positive balance due is returned as is, and overpayment is ignored in that case.
            if (model.IRS941.Part1.BalanceDue > 0.00M)
                return model.IRS941.Part1.BalanceDue;

            // A zero overpayment returns a boxed 0.00M decimal. Any nonzero overpayment, including
            // a negative one, builds the group. Only the exact, case-sensitive text "Reimburse"
            // selects the refund indicator; for example, "reimburse" or null selects apply to next
            // return.
            return model.IRS941.Part1.Overpayment == 0.00M ? 
                (object) 0.00M : 
                new IRS941SSPRTypeOverpaymentGrp
                {
                    OverpaidAmt = model.IRS941.Part1.Overpayment,
                    Item = CheckboxType.X,
                    ItemElementName = model.IRS941.Part1.ApplyToNextReturnOrReimburse == "Reimburse" ? ItemChoiceType6.ApplyToRefundInd : ItemChoiceType6.ApplyToNextReturnInd
                };
        }

        /// <summary>
        /// Sección: Datos del Paid Preparer
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private static ReturnHeaderTypePaidPreparerInformationGrp MapPaidPreparer(IRS941eFileModel model)
        {
            // Preparer information is sent only by the ReportingAgent category. Every other
            // category, or a set DontIncludePreparerInfo flag, gives null.
            if (model.efilerCategory != eFilerCategory.ReportingAgent || model.Preparer.DontIncludePreparerInfo)
                return null;

            // The signature date is the current time at mapping. The PTIN, phone, email and EIN
            // are copied as stored, while names, street and city go through the formatting
            // helpers.
            return new ReturnHeaderTypePaidPreparerInformationGrp
            {
                PreparerPersonNm = model.Preparer.Name.ToEfilePersonNameType(),
                SignatureDt = DateTime.Now,
                Item = model.Preparer.PINs.PTIN,
                ItemElementName = ItemChoiceType5.PTIN,
                PreparerFirmName = new BusinessNameType { BusinessNameLine1Txt = string.IsNullOrWhiteSpace(model.Preparer.CompanyName) ? 
                    model.Preparer.Name.ToEfileBusinessNameType() : 
                    model.Preparer.CompanyName.ToEfileBusinessNameType() },
                Item2 = new USAddressType
                {
                    AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                    CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType) Enum.Parse(typeof(StateType), model.Preparer.Address.State),
                    ZIPCd = model.Preparer.Address.Zip
                },
                Item3 = model.Preparer.Phone,
                Item3ElementName = Item3ChoiceType.PhoneNum,
                EmailAddressTxt = model.Preparer.Email,
                Item1 = model.Preparer.EIN
            };
        }
    }
}
