/*
 * Converts an IRS941eFileModel into a Form 941-PR e-file Return object tree: a header identifying
 * the filer, signer and submission context, plus return data holding the main form and up to three
 * optional attached documents. Map is the only public entry point; it builds the header and data
 * from the same model, then counts the attached documents. Each private mapper reads the model
 * directly and returns null when its document or group does not apply. Nullable value fields are
 * paired with generated Specified flags, and choice properties pair an Item with an
 * ItemElementName. Both of these decide which elements the serialized return carries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay21.Data.Entities;
using RalmeVia.Module.PRPay21.Data.Enums;
using RalmeVia.Module.PRPay21.eFiles._941;
using RalmeVia.Module.PRPay21.Models.IRS94X.IRS941;
using RalmeVia.Utils;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using BusinessNameType = RalmeVia.Module.PRPay21.eFiles._941.BusinessNameType;
using MonthlyScheduleDepositorGrp = RalmeVia.Module.PRPay21.eFiles._941.IRS941SSPRTypeMonthlyScheduleDepositorGrp;
using PaidPreparer = RalmeVia.Module.PRPay21.eFiles._941.ReturnHeaderTypePaidPreparerInformationGrp;
using ReportingAgentFiler = RalmeVia.Module.PRPay21.eFiles._941.ReturnHeaderTypeReportingAgent94XFilerGrp;
using StateType = RalmeVia.Module.PRPay21.eFiles._941.StateType;
using USAddressType = RalmeVia.Module.PRPay21.eFiles._941.USAddressType;

namespace RalmeVia.Module.PRPay21.eFilesMappings
{
    /// <summary>
    /// Stateless mapper whose members are all static, so no instance is needed and calls share no
    /// state.
    /// </summary>
    public class IRS941PReFileMapping
    {
        /// <summary>
        /// Returns a fully populated Return; the model must have CompanyInformation, IRS941 with
        /// Part1, BankInfo and, for non-Efiler categories, Preparer filled in, because those
        /// members are dereferenced without null checks.
        /// </summary>
        public static Return Map(IRS941eFileModel model)
        {
            var taxReturn = new Return();
            taxReturn.ReturnHeader = MapHeader(model);
            taxReturn.ReturnData = MapReturnData(model);
            // Must run after ReturnData is assigned, since CountDocuments inspects which optional
            // documents the mappers produced.
            taxReturn.ReturnData.documentCnt = CountDocuments(taxReturn);

            return taxReturn;
        }

        private static ReturnHeaderType MapHeader(IRS941eFileModel model)
        {
            // QuarterEndingDt is the year plus the quarter times three as a two-digit month, so
            // quarter 2 gives "-06" and quarter 4 gives "-12". The PIN group is chosen by filer
            // category: any category other than Efiler signs with the reporting agent PIN, while
            // Efiler signs as an online filer with the company contact. TradeName and the
            // third-party designee group are null when not supplied. Enum.Parse is case-sensitive
            // and throws if the stored state text is not a StateType member name. Timestamps are
            // read from the clock separately, so they can differ slightly.
            var header = new ReturnHeaderType
            {
                ReturnTypeCd = ReturnHeaderTypeReturnTypeCd.Item941,
                ReturnTs = DateTime.Now.ToLocalTime().ToString("yyyy-MM-ddTHH:mm:ssK"),
                binaryAttachmentCnt = "0",
                SoftwareId = "00000000",
                SoftwareVersionNum = typeof(IRS941PReFileMapping).Assembly.GetName().Version.ToString(),
                MultSoftwarePackagesUsedInd = false,
                Item = $"{model.IRS941.Year}-{model.IRS941.Quarter*3:D2}",
                ItemElementName = ItemChoiceType1.QuarterEndingDt,
                Filer = new ReturnHeaderTypeFiler
                {
                    BusinessName = new BusinessNameType { BusinessNameLine1Txt = model.CompanyInformation.CompanyName.ToEfileBusinessNameType() },
                    BusinessNameControlTxt = model.CompanyInformation.ControlName.ToUpper(),
                    EIN = model.CompanyInformation.EIN,
                    TradeName = string.IsNullOrWhiteSpace(model.CompanyInformation.CommercialName) ? null :
                                new BusinessNameType { BusinessNameLine1Txt = model.CompanyInformation.CommercialName.ToEfileBusinessNameType() },
                    Item = new USAddressType
                    {
                        AddressLine1Txt = model.CompanyInformation.IRSAddress.Street.ToEfileStreetAddressLine(),
                        CityNm = model.CompanyInformation.IRSAddress.City.ReplaceSpecialCharacters(),
                        StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.CompanyInformation.IRSAddress.State),
                        ZIPCd = model.CompanyInformation.IRSAddress.Zip,
                    }
                },
                Item1 = model.efilerCategory != eFilerCategory.Efiler
                    ? (object)new ReturnHeaderTypeReportingAgentPINGrp
                    {
                        // In this branch the signer is the reporting agent, so the PIN comes from
                        // the preparer's 94x PIN rather than the company's authorized contact.
                        JuratDisclosureCd = ReturnHeaderTypeReportingAgentPINGrpJuratDisclosureCd.REPORTINGAGENTPIN,
                        PIN = model.Preparer.PINs._94xPIN,
                        RAPINEnteredByCd = ReturnHeaderTypeReportingAgentPINGrpRAPINEnteredByCd.REPORTINGAGENT
                    }
                    : new ReturnHeaderTypeOnlineFilerPINGrp
                    {
                        PersonNm = model.CompanyInformation.IRSAuthorized.ContactName.ToEfilePersonNameType(),
                        PersonTitleTxt = model.CompanyInformation.IRSAuthorized.Title.ReplaceSpecialCharacters(),
                        Item = model.CompanyInformation.Phone,
                        ItemElementName = ItemChoiceType3.DaytimePhoneNum,
                        OnlineFilerPIN = model.CompanyInformation.IRSAuthorized.PIN,
                        SignatureDt = DateTime.Now,
                        JuratDisclosureCd = ReturnHeaderTypeOnlineFilerPINGrpJuratDisclosureCd.ONLINEFILERPIN
                    },
                Item2 = model.BankInfo.PermitThirdPartyDiscuss
                    ? new ReturnHeaderTypeDiscussWithThirdPartyYesGrp
                    {
                        DiscussWithThirdPartyYesInd = CheckboxType.X,
                        ThirdPartyDesigneeNm = model.BankInfo.ThirdPartyName.ReplaceSpecialCharacters(),
                        ThirdPartyDesigneePIN = model.BankInfo.ThirdPartyPIN,
                        Item = model.BankInfo.ThirdPartyPhone,
                        ItemElementName = ItemChoiceType4.ThirdPartyDesigneePhoneNum
                    }
                    : null,
                PaidPreparerInformationGrp = MapPaidPreparer(model),
                OriginatorGrp = new ReturnHeaderTypeOriginatorGrp
                {
                    EFIN = model.efilerCategory == eFilerCategory.Efiler ? "000000" : model.Preparer.PINs.EFIN,
                    OriginatorTypeCd = model.efilerCategory == eFilerCategory.Efiler ? OriginatorType.OnlineFiler : OriginatorType.ReturnPreparer
                },
                ReportingAgent94XFilerGrp = MapReportingAgentFiler(model),
                FilingSecurityInformation = new ReturnHeaderTypeFilingSecurityInformation
                {
                    IPAddress = new IPAddressType
                    {
                        ItemElementName = ItemChoiceType.IPv4AddressTxt,
                        Item = ExternalIPResolver.GetExternalIP()
                    },
                    IPDt = DateTime.Now.Date,
                    IPDtSpecified = true,
                    IPTm = DateTime.Now.ToString("HH:mm:ss"),
                    IPTmSpecified = true,
                    IPTimezoneCd = TimezoneType.AS,
                    IPTimezoneCdSpecified = true,
                    AtSubmissionFilingDeviceId = IrsDeviceId.Get(),
                    AtSubmissionCreationDeviceId = IrsDeviceId.Get(),
                }
            };

            return header;
        }

        private static ReturnData MapReturnData(IRS941eFileModel model)
        {
            // Schedule B, the final payroll statement and the payment are null when they do not
            // apply; documentCnt is filled in later by Map.
            var returndata = new ReturnData
            {
                IRS941SSPR = Map941(model),
                IRS941ScheduleB = MapScheduleB(model),
                FinalPayrollInfoStatement = MapFinalPayrollInfoStatement(model),
                IRSPayment2 = MapPayment(model)
            };

            return returndata;
        }

        private static IRS941SSPR Map941(IRS941eFileModel model)
        {
            // documentId takes the first 29 characters of a new GUID's 36-character hyphenated
            // string. Several indicators are always set to X, and their Specified flag carries the
            // real yes/no from the model, so the indicator only appears when that flag is true.
            // The after-March credit amounts and the COBRA fields are only flagged for quarters 2
            // to 4, and the COBRA recipient count is null in quarter 1.
            var form = new IRS941SSPR
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                EmployeeCnt = model.IRS941.Part1.NumberOfEmployeesInThePaidPeriod.ToString(),
                WagesNotSubjToSSMedcrTaxInd = CheckboxType.X,
                WagesNotSubjToSSMedcrTaxIndSpecified = model.IRS941.Part1.NoWagesTipsOrOtherPayments,

                SocialSecurityWageAndTaxGrp = new IRS941SSPRTypeSocialSecurityWageAndTaxGrp
                {
                    SocialSecurityTaxCashWagesAmt = model.IRS941.Part1.TaxableSocialSecurityWages,
                    SocialSecurityTaxAmt = model.IRS941.Part1.TaxableSocialSecurityWagesTotal
                },

                SSWageTaxQlfySickLeaveGrp = new IRS941SSPRTypeSSWageTaxQlfySickLeaveGrp
                {
                    SocialSecurityQlfyPdSLWageAmt = model.IRS941.Part1.QualifiedSickLeaveWages,
                    SocialSecurityQlfyPdSLTaxAmt = model.IRS941.Part1.QualifiedSickLeaveWagesTotal
                },

                SSWageTaxQlfyFamilyLeaveGrp = new IRS941SSPRTypeSSWageTaxQlfyFamilyLeaveGrp
                {
                    SocialSecurityQlfyPdFMLWageAmt = model.IRS941.Part1.QualifiedFamilyLeaveWages,
                    SocialSecurityQlfyPdFMLTaxAmt = model.IRS941.Part1.QualifiedFamilyLeaveWagesTotal
                },

                SocialSecurityTipsAndTaxGrp = new IRS941SSPRTypeSocialSecurityTipsAndTaxGrp
                {
                    TaxOnSocialSecurityTipsAmt = model.IRS941.Part1.TaxableSocialSecurityTipsTotal,
                    TaxableSocSecTipsAmt = model.IRS941.Part1.TaxableSocialSecurityTips
                },

                MedicareWageTipsAndTaxGrp = new IRS941SSPRTypeMedicareWageTipsAndTaxGrp
                {
                    TaxableMedicareWagesTipsAmt = model.IRS941.Part1.TaxableMedicareWagesTips,
                    TaxOnMedicareWagesTipsAmt = model.IRS941.Part1.TaxableMedicareWagesTipsTotal
                },

                AddnlMedicareWageTipsAndTaxGrp = new IRS941SSPRTypeAddnlMedicareWageTipsAndTaxGrp
                {
                    TxblWageTipsSubjAddnlMedcrAmt = model.IRS941.Part1.TaxableAdditionalMedicareWagesTips,
                    TaxOnWageTipsSubjAddnlMedcrAmt = model.IRS941.Part1.TaxableAdditionalMedicareWagesTipsTotal
                },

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


                TotalTaxAfterAdjustmentAmt = model.IRS941.Part1.TotalTaxesAfterAdjustments,
                TotalTaxAfterAdjustmentAmtSpecified = true,


                NrfdblCrQlfySLFMLWagesAmt = model.IRS941.Part1.NonrefundablePortionCreditQualifiedSickFamily,
                NrfdblCrQlfySLFMLWagesAmtSpecified = true,

                NrfdblEmplRtntnCrCOVIDAmt = model.IRS941.Part1.NonrefundablePortionEmployeeRetentionCredit,
                NrfdblEmplRtntnCrCOVIDAmtSpecified = true,

                NrfdblCrQlfySLFMLWagesAftrAmt = model.IRS941.Part1.Line11D,
                NrfdblCrQlfySLFMLWagesAftrAmtSpecified = model.IRS941.Quarter > 1,

                NrfdblCOBRAPremiumSubsidyAmt = model.IRS941.Part1.Line11E,
                NrfdblCOBRAPremiumSubsidyAmtSpecified = model.IRS941.Quarter > 1,

                COBRAPremiumSubsidyRcpntCnt = model.IRS941.Quarter == 1 ? null : model.IRS941.Part1.Line11F.ToString(),

                TotalNonrefundableCreditsAmt = model.IRS941.Part1.TotalNonrefundableCredits,
                TotalNonrefundableCreditsAmtSpecified = true,

                TotalTaxAmt = model.IRS941.Part1.TotalTaxesAfterAdjustmentsAndCredits,

                TotalTaxDepositAmt = model.IRS941.Part1.TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter,
                TotalTaxDepositAmtSpecified = true,

                DeferredPaymentEmplrShrSSTAmt = model.IRS941.Part1.DeferredAmountEmployerShareSocialSecurityTax,
                DeferredPaymentEmplrShrSSTAmtSpecified = true,

                RfdblCrQlfySLFMLWagesAmt = model.IRS941.Part1.RefundablePortionCreditQualifiedSickFamily,
                RfdblCrQlfySLFMLWagesAmtSpecified = true,

                RfdblEmplRtntnCrCOVIDAmt = model.IRS941.Part1.RefundablePortionEmployeeRetentionCredit,
                RfdblEmplRtntnCrCOVIDAmtSpecified = true,

                RfdblCrQlfySLFMLWagesAftrAmt = model.IRS941.Part1.Line13E,
                RfdblCrQlfySLFMLWagesAftrAmtSpecified = model.IRS941.Quarter > 1,

                RfdblCOBRAPremiumSubsidyAmt = model.IRS941.Part1.Line13F,
                RfdblCOBRAPremiumSubsidyAmtSpecified = model.IRS941.Quarter > 1,

                TotalPaymentRefundableCrAmt = model.IRS941.Part1.TotalDepositsDeferralsRefundableCreditsLessAdvances,
                TotalPaymentRefundableCrAmtSpecified = true,

                TotAdvncPymtEmplrCrReqQtrAmt = model.IRS941.Part1.TotalAdvancesReceivedForm7200Quarter,
                TotAdvncPymtEmplrCrReqQtrAmtSpecified = true,

                NetTotalPaymentRefundableCrAmt = model.IRS941.Part1.TotalDepositsDeferralsAndRefundableCreditsLessAdvances,
                NetTotalPaymentRefundableCrAmtSpecified = true,

                Item = MapBalanceDueOrOverpayment(model),

                Item1 = MapTypeOfDepositor(model),
                Item1ElementName = MapTypeOfDepositorName(model),

                BusinessClosedGrp = BusinessClosed(model),

                SeasonalEmployerInd = CheckboxType.X,
                SeasonalEmployerIndSpecified = model.IRS941.CompanyInformation.QuarterIRSDepartment.IsSeasonal,

            };

            // Part 3 is optional; when it is absent, none of these fields are set and the Items
            // arrays stay unassigned.
            if (model.IRS941.Part3 != null)
            {
                form.EligEmplRtntnCrRcvryStartUpInd = CheckboxType.X;
                // The indicator is emitted only when the quarter is after the first and Line18B is
                // true.
                form.EligEmplRtntnCrRcvryStartUpIndSpecified = model.IRS941.Quarter > 1 && model.IRS941.Part3.Line18B;

                form.QHPExpnssSSQlfyPdSLWageAmt = model.IRS941.Part3.QualifiedHealthPlanSickLeave;
                form.QHPExpnssSSQlfyPdSLWageAmtSpecified = true;

                form.QHPExpnssSSQlfyPdFMLWageAmt = model.IRS941.Part3.QualifiedHealthPlanFamilyLeave;
                form.QHPExpnssSSQlfyPdFMLWageAmtSpecified = true;

                form.QlfyWgsPdRtnEmplCOVIDAmt = model.IRS941.Part3.QualifiedWagesEmployeeRetentionCredit;
                form.QlfyWgsPdRtnEmplCOVIDAmtSpecified = true;

                form.QHPExpnssWgsPdRtnEmplCOVIDAmt = model.IRS941.Part3.QualifiedHealthPlanOnLine21;
                form.QHPExpnssWgsPdRtnEmplCOVIDAmtSpecified = true;

                // Items and ItemsElementName are parallel arrays, so each amount must be added in
                // the same position as its element name, and both lists must end with equal
                // length.
                var items = new List<decimal>();
                var _itemsElementName = new List<ItemsChoiceType>();
                // Quarter 1 emits three entries under the March-period element names. Other
                // quarters emit six: the same three model fields under the after-March sick-leave
                // names, followed by Line26 to Line28 under the family-leave names.
                if (model.IRS941.Quarter == 1)
                {
                    _itemsElementName.Add(ItemsChoiceType.WorkOpportunityCreditAmt);
                    items.Add(model.IRS941.Part3.CreditForm5884C);

                    _itemsElementName.Add(ItemsChoiceType.QlfyWgsPdMarchRtnEmplAmt);
                    items.Add(model.IRS941.Part3.QualifiedWagesPaidMarch13);

                    _itemsElementName.Add(ItemsChoiceType.QHPExpnssWgsPdMarchRtnEmplAmt);
                    items.Add(model.IRS941.Part3.WagesReportedLine24);
                }
                else
                {
                    _itemsElementName.Add(ItemsChoiceType.QlfySLWgsAftrAmt);
                    items.Add(model.IRS941.Part3.CreditForm5884C);

                    _itemsElementName.Add(ItemsChoiceType.QHPExpnssQlfySLWgsAftrAmt);
                    items.Add(model.IRS941.Part3.QualifiedWagesPaidMarch13);

                    _itemsElementName.Add(ItemsChoiceType.CrtnBrgnAgrmtQlfySLWgsAftrAmt);
                    items.Add(model.IRS941.Part3.WagesReportedLine24);

                    _itemsElementName.Add(ItemsChoiceType.QlfyFMLWgsAftrAmt);
                    items.Add(model.IRS941.Part3.Line26);

                    _itemsElementName.Add(ItemsChoiceType.QHPExpnssQlfyFMLWgsAftrAmt);
                    items.Add(model.IRS941.Part3.Line27);

                    _itemsElementName.Add(ItemsChoiceType.CrtnBrgnAgrmtQlfyFMLWgsAftrAmt);
                    items.Add(model.IRS941.Part3.Line28);
                }

                // Converting the lists at the end keeps both arrays aligned in the order they were
                // filled.
                form.Items = items.ToArray();
                form.ItemsElementName = _itemsElementName.ToArray();
            }

            return form;
        }

        /// <summary>
        /// The count starts at 1 for the main 941-PR form and adds one for each optional document
        /// present. For example, Schedule B plus a payment with no final statement gives "3".
        /// </summary>
        private static string CountDocuments(Return taxReturn)
        {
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
        /// The statement is only produced for a final return; it reuses the company contact name
        /// and IRS address.
        /// </summary>
        private static FinalPayrollInfoStatement MapFinalPayrollInfoStatement(IRS941eFileModel model)
        {
            if (model.IRS941.CompanyInformation.QuarterIRSDepartment.IsFinalReturn == false) return null;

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

        private static ReportingAgentFiler MapReportingAgentFiler(IRS941eFileModel model)
        {
            // Online (Efiler) filers have no reporting agent, so the group is omitted.
            if (model.efilerCategory == eFilerCategory.Efiler) return null;

            // BusinessName is created empty here and filled after the initializer, because the
            // same line-1 text also feeds the name-control fallback.
            var filer = new ReportingAgentFiler
            {
                EIN = model.Preparer.EIN,
                BusinessName = new BusinessNameType(),
                Item = new USAddressType
                {
                    AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                    AddressLine2Txt = string.IsNullOrWhiteSpace(model.Preparer.Address.Urbanization) ? null : model.Preparer.Address.Urbanization.ToEfileStreetAddressLine(),
                    CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.Preparer.Address.State),
                    ZIPCd = model.Preparer.Address.Zip,
                }
            };

            // The preparer's company name is preferred; if it is blank, the preparer's personal
            // name is used instead.
            var businessNameLine1 = string.IsNullOrWhiteSpace(model.Preparer.CompanyName)
                ? model.Preparer.Name.ToEfileBusinessNameType()
                : model.Preparer.CompanyName.ToEfileBusinessNameType();

            filer.BusinessName.BusinessNameLine1Txt = businessNameLine1;
            // An explicitly stored name control wins; otherwise one is derived from the business
            // name line chosen above.
            filer.BusinessNameControlTxt = string.IsNullOrWhiteSpace(model.Preparer.NameControl)
                ? businessNameLine1.ToEFileNameControl()
                : model.Preparer.NameControl;

            return filer;
        }

        /// <summary>
        /// Schedule B is attached only when the model has one and the depositor type id is 1. Any
        /// other id drops it even if data exists, which keeps it in line with
        /// MapTypeOfDepositorName returning the semiweekly indicator for id 1.
        /// </summary>
        private static IRS941ScheduleB MapScheduleB(IRS941eFileModel model)
        {
            if (model.IRS941.ScheduleB == null)
                return null;

            if (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId != 1)
                return null;

            return new IRS941ScheduleB
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                TaxLiabilityQtrMonthlyDetail = MapTaxLiability(model),
                TotalQuarterTaxLiabilityAmt = model.IRS941.ScheduleB.MonthTotal
            };
        }

        /// <summary>
        /// No payment document is produced when either the 941-PR amount or the bank payment amount
        /// is zero.
        /// </summary>
        private static IRSPayment2 MapPayment(IRS941eFileModel model)
        {
            if (model._941PRAmount == 0 || model.BankInfo.PaymentAmount == 0)
                return null;

            DateTime paymentDate;
            // An empty or unparseable payment date does not fail the mapping; the current date and
            // time are requested instead.
            if (DateTime.TryParse(model.BankInfo.PaymentDate, out paymentDate) == false)
                paymentDate = DateTime.Now;

            // Any account type other than Checking is sent as Savings.
            return new IRSPayment2
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                RoutingTransitNum = model.BankInfo.RoutingNumber,
                BankAccountNum = model.BankInfo.AccountNumber,
                BankAccountTypeCd = model.BankInfo.AccountType == BankAccountType.Checking
                    ? BankAccountType.Checking
                    : BankAccountType.Savings,
                PaymentAmt = model.BankInfo.PaymentAmount,
                RequestedPaymentDt = paymentDate,
                TaxpayerDaytimePhoneNum = model.BankInfo.TaxpayerDayTimePhone
            };
        }

        /// <summary>
        /// Builds one monthly entry per element of ScheduleB.Months, with one daily entry per
        /// amount in that month.
        /// </summary>
        private static IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail[] MapTaxLiability(IRS941eFileModel model)
        {
            var list = new List<IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail>();
            for (int i = 0; i < model.IRS941.ScheduleB.Months.Length; i++)
            {
                // Index 0 maps to Month1 and 1 to Month2; every later index maps to Month3.
                MonthData mx = model.IRS941.ScheduleB.Months[i];
                var dayliabilities = new List<IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail>();
                for (var j = 0; j < mx.Amounts.Length; j++)
                {
                    // Day numbers are 1-based positions in the Amounts array, so Amounts[0]
                    // becomes day "1" and Amounts[14] becomes day "15", whether or not the amount
                    // is zero.
                    dayliabilities.Add(new IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail
                    {
                        DayNum = (j + 1).ToString(),
                        TaxLiabilityAmt = mx.Amounts[j]
                    });
                }

                list.Add(new IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail
                {
                    MonthOfQuarterCd = i == 0 ? IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.Month1 : i == 1? IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.Month2 : IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.Month3,
                    TotalTaxLiabilityAmt = mx.Total,
                    DailyTaxLiabilityDetail = dayliabilities.ToArray()
                });
            }

            return list.ToArray();
        }

        /// <summary>
        /// Picks the element name that pairs with the object returned by MapTypeOfDepositor and
        /// uses the same first check. A total after adjustments strictly between 0 and 2500 selects
        /// the under-limit indicator: 1800 qualifies, but 0 and 2500 do not.
        /// </summary>
        private static Item1ChoiceType MapTypeOfDepositorName(IRS941eFileModel model)
        {
            if (model.IRS941.Part1.TotalTaxesAfterAdjustments > 0 && model.IRS941.Part1.TotalTaxesAfterAdjustments < 2500)
                return Item1ChoiceType.TotalTaxLessThanLimitAmtInd;

            // Depositor type id 1 selects the semiweekly indicator and 2 the monthly group; any
            // other id, including 3, falls through to the under-limit indicator.
            switch (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId)
            {
                case 1:
                    return Item1ChoiceType.SemiweeklyScheduleDepositorInd;

                case 2:
                    return Item1ChoiceType.MonthlyScheduleDepositorGrp;
            }

            return Item1ChoiceType.TotalTaxLessThanLimitAmtInd;
        }

        /// <summary>
        /// Only a final return gets the closed-business group. A missing final deposit date becomes
        /// DateTime's default value rather than null.
        /// </summary>
        private static IRS941SSPRTypeBusinessClosedGrp BusinessClosed(IRS941eFileModel model)
        {
            if (model.IRS941.CompanyInformation.QuarterIRSDepartment.IsFinalReturn == false) return null;

            return new IRS941SSPRTypeBusinessClosedGrp
            {
                FinalWagesPaidDt = model.IRS941.CompanyInformation.QuarterIRSDepartment.FinalDepositDate.GetValueOrDefault(),
                FutureFilingNotRequiredInd = CheckboxType.X
            };
        }

        /// <summary>
        /// Returns the Item1 value whose element name comes from MapTypeOfDepositorName. The
        /// under-limit check and ids 1 and 3 return a bare X indicator; every other id returns the
        /// monthly liability group filled from Part1.
        /// </summary>
        private static object MapTypeOfDepositor(IRS941eFileModel model)
        {
            if (model.IRS941.Part1.TotalTaxesAfterAdjustments > 0 && model.IRS941.Part1.TotalTaxesAfterAdjustments < 2500)
                return CheckboxType.X;

            switch (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId)
            {
                case 1:
                case 3:
                    return CheckboxType.X;
            }

            // Each month's liability is always flagged as specified, so zero months are still
            // written out.
            return new MonthlyScheduleDepositorGrp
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
        /// The result is a boxed decimal for a positive balance due, a boxed decimal zero when
        /// there is neither balance nor overpayment, or an overpayment group. Balance due is
        /// checked first, so it wins if both are set.
        /// </summary>
        private static object MapBalanceDueOrOverpayment(IRS941eFileModel model)
        {
            if (model.IRS941.Part1.BalanceDue > 0)
                return model.IRS941.Part1.BalanceDue;

            // The cast keeps the boxed value a decimal rather than an int, matching the
            // positive-balance branch.
            if (model.IRS941.Part1.Overpayment == 0)
                return (decimal)0;

            // Only the exact text "Reimburse" requests a refund; any other value, including null,
            // applies the overpayment to the next return.
            return new IRS941SSPRTypeOverpaymentGrp
            {
                OverpaidAmt = model.IRS941.Part1.Overpayment,
                Item = CheckboxType.X,
                ItemElementName = model.IRS941.Part1.ApplyToNextReturnOrReimburse == "Reimburse" ? ItemChoiceType6.RefundAmt : ItemChoiceType6.ApplyToNextReturnInd
            };
        }

        /// <summary>
        /// Paid preparer details are sent only for the ReportingAgent category and only when the
        /// preparer has not opted out. As in the reporting agent group, the firm name falls back to
        /// the preparer's personal name when no company name is given.
        /// </summary>
        private static PaidPreparer MapPaidPreparer(IRS941eFileModel model)
        {
            if (model.efilerCategory != eFilerCategory.ReportingAgent || model.Preparer.DontIncludePreparerInfo)
                return null;

            return new PaidPreparer
            {
                PreparerPersonNm = model.Preparer.Name.ToEfilePersonNameType(),
                SignatureDt = DateTime.Now,
                Item = model.Preparer.PINs.PTIN,
                ItemElementName = ItemChoiceType5.PTIN,
                PreparerFirmName = new BusinessNameType
                {
                    BusinessNameLine1Txt = string.IsNullOrWhiteSpace(model.Preparer.CompanyName)
                        ? model.Preparer.Name.ToEfileBusinessNameType()
                        : model.Preparer.CompanyName.ToEfileBusinessNameType()
                },
                Item2 = new USAddressType
                {
                    AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                    CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.Preparer.Address.State),
                    ZIPCd = model.Preparer.Address.Zip
                },
                Item3 = model.Preparer.Phone,
                Item3ElementName = Item3ChoiceType.PhoneNum,
                EmailAddressTxt = model.Preparer.Email,
                Item1 = model.Preparer.EIN,
            };
        }
    }
}
