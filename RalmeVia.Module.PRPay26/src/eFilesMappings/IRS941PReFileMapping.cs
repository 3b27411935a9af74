/*
 * Builds a Form 941 electronic return object from an IRS941eFileModel. Map is the entry point: it
 * fills the header, then the return data, and then counts the documents that ended up non-null in
 * the return data. Most behaviour branches on model.efilerCategory (StandAlone, ReportingAgent or
 * NorraRaERO). That category selects the signature PIN group, the originator EFIN and type, the
 * vendor control number, and whether the preparer and reporting-agent groups appear. Optional
 * documents and groups come back as null when their conditions fail, and CountDocuments treats
 * null as absent.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay26.eFiles._941;
using RalmeVia.Module.PRPay26.Models.IRS94X.IRS941;
using System;
using System.Reflection;
using RalmeVia.Utils;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Enums;

namespace RalmeVia.Module.PRPay26.eFilesMappings
{
    /// <summary>
    /// Every member is static and nothing is kept between calls. Each Map call reads the model, the
    /// clock, the external IP resolver and the device id helper, and builds a fresh Return.
    /// </summary>
    public class IRS941PReFileMapping
    {
        /// <summary>
        /// Expects the model's nested sections to be populated: IRS941, CompanyInformation and
        /// BankInfo, plus Signature or Preparer as the category needs. The mapping dereferences
        /// most of them directly.
        /// </summary>
        public static Return Map(IRS941eFileModel model)
        {
            var result = new Return();

            // The header's timestamps, IP address and device ids are read at call time, and each
            // document gets a new Guid-based id, so two calls on the same model do not produce
            // identical output.
            result.ReturnHeader = MapHeader(model);
            result.ReturnData = MapReturnData(model);
            // Must run after ReturnData is assigned, because CountDocuments inspects which
            // optional documents MapReturnData set or left null.
            result.ReturnData.documentCnt = CountDocuments(result);

            return result;
        }

        /// <summary>
        /// Fills the return header from company, signature, preparer and bank data. QuarterEndingDt
        /// is Year plus Quarter * 3 formatted to two digits, so Quarter 1 gives "&lt;year&gt;-03"
        /// and Quarter 4 gives "&lt;year&gt;-12". Item1 holds one of three PIN groups: NorraRaERO
        /// gets the practitioner group, StandAlone gets the online filer group, and every other
        /// category gets the reporting agent group; the (object) cast lets the conditional combine
        /// these unrelated types. The originator EFIN and VendorControlNum use the same three-way
        /// split. VendorControlNum pads the chosen value to 13 characters, so "123456" becomes
        /// "0000000123456" after the prefix.
        /// </summary>
        static ReturnHeaderType MapHeader(IRS941eFileModel model) =>
            new ReturnHeaderType {
                IRSResponsiblePrtyInfoCurrInd = true,
                IRSResponsiblePrtyInfoCurrIndSpecified = true,
                ReturnTypeCd = ReturnHeaderTypeReturnTypeCd.Item941,
                ReturnTs = DateTime.Now.ToLocalTime().ToString("yyyy-MM-ddTHH:mm:ssK"),
                binaryAttachmentCnt = "0",
                SoftwareId = "26992348",
                SoftwareVersionNum = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                MultSoftwarePackagesUsedInd = false,
                Item = $"{model.IRS941.Year}-{model.IRS941.Quarter * 3 :D2}",
                ItemElementName = ItemChoiceType3.QuarterEndingDt,
                PaidPreparerInformationGrp = MapPaidPreparer(model),
                Filer = new ReturnHeaderTypeFiler {
                    BusinessName = new BusinessNameType {
                        BusinessNameLine1Txt = model.CompanyInformation.CompanyName.ToEfileBusinessNameType()
                    },
                    BusinessNameControlTxt = model.CompanyInformation.ControlName.ToUpper(),
                    EIN = model.CompanyInformation.EIN,
                    TradeName = string.IsNullOrWhiteSpace(model.CompanyInformation.CommercialName)
                        ? null
                        : new BusinessNameType {
                            BusinessNameLine1Txt = model.CompanyInformation.CommercialName.ToEfileBusinessNameType()
                        },
                    Item = new USAddressType {
                        AddressLine1Txt = model.CompanyInformation.IRSAddress.Street.ToEfileStreetAddressLine(),
                        CityNm = model.CompanyInformation.IRSAddress.City.ReplaceSpecialCharacters(),
                        StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.CompanyInformation.IRSAddress.State),
                        ZIPCd = model.CompanyInformation.IRSAddress.Zip
                    }
                },
                Item1 = model.efilerCategory == eFilerCategory.NorraRaERO
                    ? new ReturnHeaderTypePractitionerPINGrp {
                        EFIN = model.Signature.Efin,
                        PractitionerPIN = model.Signature.PractitionerPin,
                        JuratDisclosureCd = ReturnHeaderTypePractitionerPINGrpJuratDisclosureCd.PRACTITIONERPIN,
                        PINEnteredByCd = model.Signature.SignaturePinOption == "WillEnter"
                            ? ReturnHeaderTypePractitionerPINGrpPINEnteredByCd.TaxpayerPIN
                            : ReturnHeaderTypePractitionerPINGrpPINEnteredByCd.ERO,
                        TaxpayerPIN = model.Signature.SignaturePin,
                        TaxpayerSignatureDt = model.Signature.SignatureDate.Value,
                        TaxpayerNm = model.Signature.SignatureName.ToEfilePersonNameType(),
                        Title = model.Signature.SignatureTitle.ToEFileTitleType()
                    }
                    : model.efilerCategory != eFilerCategory.StandAlone ? (object)new ReturnHeaderTypeReportingAgentPINGrp {
                        // The reporting agent branch takes its PIN from Preparer.PINs._94xPIN and
                        // marks it as entered by the reporting agent. Preparer and its PINs must
                        // therefore be set for any category other than NorraRaERO and StandAlone.
                        JuratDisclosureCd = ReturnHeaderTypeReportingAgentPINGrpJuratDisclosureCd.REPORTINGAGENTPIN,
                        PIN = model.Preparer.PINs._94xPIN,
                        RAPINEnteredByCd = ReturnHeaderTypeReportingAgentPINGrpRAPINEnteredByCd.REPORTINGAGENT
                    } : new ReturnHeaderTypeOnlineFilerPINGrp {
                        PersonNm = model.CompanyInformation.IRSAuthorized.ContactName.ToEfilePersonNameType(),
                        PersonTitleTxt = model.CompanyInformation.IRSAuthorized.Title.ReplaceSpecialCharacters(),
                        Item = model.CompanyInformation.Phone,
                        ItemElementName = ItemChoiceType5.DaytimePhoneNum,
                        OnlineFilerPIN = model.CompanyInformation.IRSAuthorized.PIN,
                        SignatureDt = DateTime.Now,
                        JuratDisclosureCd = ReturnHeaderTypeOnlineFilerPINGrpJuratDisclosureCd.ONLINEFILERPIN
                    },
                Item2 = model.BankInfo.PermitThirdPartyDiscuss
                    ? new ReturnHeaderTypeDiscussWithThirdPartyYesGrp {
                        DiscussWithThirdPartyYesInd = CheckboxType.X,
                        ThirdPartyDesigneeNm = model.BankInfo.ThirdPartyName.ReplaceSpecialCharacters(),
                        ThirdPartyDesigneePIN = model.BankInfo.ThirdPartyPIN,
                        Item = model.BankInfo.ThirdPartyPhone,
                        ItemElementName = ItemChoiceType6.ThirdPartyDesigneePhoneNum
                    }
                    : null,
                OriginatorGrp = new ReturnHeaderTypeOriginatorGrp {
                    EFIN = model.efilerCategory == eFilerCategory.StandAlone
                        ? "100638"
                        : model.efilerCategory == eFilerCategory.ReportingAgent
                            ? model.Preparer.PINs.EFIN
                            : model.Signature.Efin,
                    OriginatorTypeCd = model.efilerCategory == eFilerCategory.StandAlone
                        ? OriginatorType.OnlineFiler
                        : model.efilerCategory == eFilerCategory.ReportingAgent
                            ? OriginatorType.ReportingAgent
                            : OriginatorType.ERO
                },
                ReportingAgent94XFilerGrp = MapReportingAgentFiler(model),
                AdditionalFilerInformation = MapAdditionalFilerInformation(model),
                FilingSecurityInformation = new ReturnHeaderTypeFilingSecurityInformation {
                    IPAddress = new IPAddressType {
                        ItemElementName = ItemChoiceType2.IPv4AddressTxt,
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
                    VendorControlNum =
                    $"O3C{(model.efilerCategory == eFilerCategory.StandAlone ? model.CompanyInformation.EIN : model.efilerCategory == eFilerCategory.ReportingAgent ? model.Preparer.PINs.EFIN : model.Signature.Efin).PadLeft(13, '0')}",
                    TotActiveTimePrepSubmissionTs = "0"
                }
            };

        /// <summary>
        /// Builds the four return documents. Map941 always produces one; the other three may be
        /// null, and then they drop out of the count in CountDocuments.
        /// </summary>
        static ReturnData MapReturnData(IRS941eFileModel model) => new ReturnData {
            IRS941 = Map941(model),
            IRS941ScheduleB = MapScheduleB(model),
            FinalPayrollInfoStatement = MapFinalPayrollInfoStatement(model),
            IRSPayment = MapPayment(model)
        };

        /// <summary>
        /// Copies Part 1 line values straight into the 941 document without recomputing them, so
        /// the totals must already agree in the model. The Specified flags decide which optional
        /// values are emitted: withholding only when Line3 is positive, and the always-X no-wages
        /// and seasonal checkboxes only when their model flags are true. ItemSpecified is true when
        /// any third-party flag is set. ItemElementName checks OtherThirdParty first, then CPEO,
        /// then Section3504Agent, so a company flagged both CPEO and other third party reports
        /// OtherThirdPartyInd.
        /// </summary>
        static IRS941 Map941(IRS941eFileModel model) => new IRS941 {
            documentId = Guid.NewGuid().ToString().Substring(0, 29),
            EmployeeCnt = model.IRS941.Part1.NumberOfEmployeesInThePaidPeriod.ToString(),
            FederalIncomeTaxWithheldAmt = model.IRS941.Part1.Line3,
            FederalIncomeTaxWithheldAmtSpecified = model.IRS941.Part1.Line3>0,
            WagesNotSubjToSSMedcrTaxInd = CheckboxType.X,
            WagesNotSubjToSSMedcrTaxIndSpecified = model.IRS941.Part1.NoWagesTipsOrOtherPayments,
            SocialSecurityWageAndTaxGrp = new IRS941TypeSocialSecurityWageAndTaxGrp {
                SocialSecurityTaxCashWagesAmt = model.IRS941.Part1.TaxableSocialSecurityWages,
                SocialSecurityTaxAmt = model.IRS941.Part1.TaxableSocialSecurityWagesTotal
            },
            SocialSecurityTipsAndTaxGrp = new IRS941TypeSocialSecurityTipsAndTaxGrp {
                TaxOnSocialSecurityTipsAmt = model.IRS941.Part1.TaxableSocialSecurityTipsTotal,
                TaxableSocSecTipsAmt = model.IRS941.Part1.TaxableSocialSecurityTips
            },
            MedicareWageTipsAndTaxGrp = new IRS941TypeMedicareWageTipsAndTaxGrp {
                TaxableMedicareWagesTipsAmt = model.IRS941.Part1.TaxableMedicareWagesTips,
                TaxOnMedicareWagesTipsAmt = model.IRS941.Part1.TaxableMedicareWagesTipsTotal
            },
            AddnlMedicareWageTipsAndTaxGrp = new IRS941TypeAddnlMedicareWageTipsAndTaxGrp {
                TxblWageTipsSubjAddnlMedcrAmt = model.IRS941.Part1.TaxableAdditionalMedicareWagesTips,
                TaxOnWageTipsSubjAddnlMedcrAmt = model.IRS941.Part1.TaxableAdditionalMedicareWagesTipsTotal
            },
            TaxOnUnreportedTips3121qAmt = model.IRS941.Part1.TaxDueOnUnreportedTips,
            TaxOnUnreportedTips3121qAmtSpecified = true,
            TotalSSMdcrTaxAmt = model.IRS941.Part1.Line5e,
            TotalSSMdcrTaxAmtSpecified = true,
            WagesAmt = model.IRS941.Part1.Line2,
            WagesAmtSpecified = true,
            TotalTaxBeforeAdjustmentAmt = model.IRS941.Part1.Line6,
            TotalTaxBeforeAdjustmentAmtSpecified = true,
            CurrentQtrFractionsCentsAmt = model.IRS941.Part1.Line7,
            CurrentQtrFractionsCentsAmtSpecified = true,
            CurrentQuarterSickPaymentAmt = model.IRS941.Part1.Line8,
            CurrentQuarterSickPaymentAmtSpecified = true,
            CurrQtrTipGrpTermLifeInsAdjAmt = model.IRS941.Part1.Line9,
            CurrQtrTipGrpTermLifeInsAdjAmtSpecified = true,
            TotalTaxAfterAdjustmentAmt = model.IRS941.Part1.Line10,
            TotalTaxAfterAdjustmentAmtSpecified = true,
            PayrollTaxCreditAmt = new IRS941TypePayrollTaxCreditAmt {
                Value = model.IRS941.Part1.Line11
            },
            TotalTaxAmt = model.IRS941.Part1.Line12,
            TotalTaxDepositAmt = model.IRS941.Part1.Line13,
            TotalTaxDepositAmtSpecified = true,
            Item1 = MapBalanceDueOrOverpayment(model),
            DirectDepositGrp = MapDirectDeposit(model),
            Item2 = MapTypeOfDepositor(model),
            Item2ElementName = MapTypeOfDepositorName(model),
            ItemSpecified = model.IRS941.CompanyInformation.IsSection3504Agent ||
                            model.IRS941.CompanyInformation.IsCPEO || model.IRS941.CompanyInformation.IsOtherThirdParty,
            ItemElementName = model.IRS941.CompanyInformation.IsOtherThirdParty ? ItemChoiceType8.OtherThirdPartyInd :
                model.IRS941.CompanyInformation.IsCPEO ? ItemChoiceType8.CPEOInd :
                model.IRS941.CompanyInformation.IsSection3504Agent ? ItemChoiceType8.Section3504AgentInd : default(ItemChoiceType8),
            BusinessClosedGrp = BusinessClosed(model),
            SeasonalEmployerInd = CheckboxType.X,
            SeasonalEmployerIndSpecified = model.IRS941.CompanyInformation.QuarterIRSDepartment.IsSeasonal
        };

        /// <summary>
        /// Returns the number of documents in ReturnData as a string. The IRS941 document is always
        /// present, so counting starts at 1 and each non-null optional document adds one. For
        /// example, a final return with a payment but no Schedule B gives "3".
        /// </summary>
        static string CountDocuments(Return taxReturn)
        {
            var count = 1;

            if (taxReturn.ReturnData.IRS941ScheduleB != null)
                count++;

            if (taxReturn.ReturnData.IRSPayment != null)
                count++;

            if (taxReturn.ReturnData.FinalPayrollInfoStatement != null)
                count++;

            return count.ToString();
        }

        /// <summary>
        /// Present only for final returns. It uses the authorised contact name and the same company
        /// IRS address fields as the header filer.
        /// </summary>
        static FinalPayrollInfoStatement MapFinalPayrollInfoStatement(IRS941eFileModel model)
        {
            if (!model.IRS941.CompanyInformation.QuarterIRSDepartment.IsFinalReturn)
                return null;

            return new FinalPayrollInfoStatement {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                PersonNm = model.CompanyInformation.IRSAuthorized.ContactName.ToEfilePersonNameType(),
                Item = new USAddressType {
                    AddressLine1Txt = model.CompanyInformation.IRSAddress.Street.ToEfileStreetAddressLine(),
                    CityNm = model.CompanyInformation.IRSAddress.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.CompanyInformation.IRSAddress.State),
                    ZIPCd = model.CompanyInformation.IRSAddress.Zip
                }
            };
        }

        /// <summary>
        /// Only reporting agents get this group, and it describes the agent from Preparer rather
        /// than the company.
        /// </summary>
        static ReturnHeaderTypeReportingAgent94XFilerGrp MapReportingAgentFiler(IRS941eFileModel model)
        {
            if (model.efilerCategory != eFilerCategory.ReportingAgent)
                return null;

            var result = new ReturnHeaderTypeReportingAgent94XFilerGrp {
                EIN = model.Preparer.EIN,
                BusinessName = new BusinessNameType(),
                Item = new USAddressType {
                    AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                    AddressLine2Txt = string.IsNullOrWhiteSpace(model.Preparer.Address.Urbanization)
                        ? null
                        : model.Preparer.Address.Urbanization.ToEfileStreetAddressLine(),
                    CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.Preparer.Address.State),
                    ZIPCd = model.Preparer.Address.Zip
                }
            };

            // The business name falls back to the preparer's personal name when CompanyName is
            // blank. MapPaidPreparer applies the same fallback to the firm name.
            var businessNameLine1Txt = string.IsNullOrWhiteSpace(model.Preparer.CompanyName)
                ? model.Preparer.Name.ToEfileBusinessNameType()
                : model.Preparer.CompanyName.ToEfileBusinessNameType();
            // BusinessName was created empty in the initializer, so the formatted name is computed
            // once and reused for the name control below.
            result.BusinessName.BusinessNameLine1Txt = businessNameLine1Txt;
            // An explicit NameControl wins. Otherwise one is derived from the already formatted
            // business name, not from the raw input.
            result.BusinessNameControlTxt = string.IsNullOrWhiteSpace(model.Preparer.NameControl)
                ? businessNameLine1Txt.ToEFileNameControl()
                : model.Preparer.NameControl;
            return result;
        }

        /// <summary>
        /// Schedule B is emitted only when Schedule B data exists and TypeOfDepositorId is 1, the
        /// id MapTypeOfDepositorName treats as semiweekly. If either condition fails, this returns
        /// null.
        /// </summary>
        static IRS941ScheduleB MapScheduleB(IRS941eFileModel model)
        {
            if (model.IRS941.ScheduleB == null)
                return null;

            if (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId != 1)
                return null;

            return new IRS941ScheduleB {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                TaxLiabilityQtrMonthlyDetail = MapTaxLiability(model),
                TotalQuarterTaxLiabilityAmt = model.IRS941.ScheduleB.MonthTotal
            };
        }

        /// <summary>
        /// Returns a one-element array holding the electronic payment, or null when either the 941
        /// amount or the bank payment amount is zero. The amount sent is BankInfo.PaymentAmount;
        /// _941PRAmount only decides whether a payment exists.
        /// </summary>
        static IRSPayment[] MapPayment(IRS941eFileModel model)
        {
            if (model._941PRAmount == 0 || model.BankInfo.PaymentAmount == 0)
                return null;

            // A missing or unparsable PaymentDate falls back to the current local date and time
            // instead of failing.
            var paymentDate = DateTime.TryParse(model.BankInfo.PaymentDate, out var paymentDateResult)
                ? paymentDateResult
                : DateTime.Now;

            return new[] {
                new IRSPayment {
                    // Keeps the first 29 characters of a 36-character hyphenated Guid string. Each
                    // document in this mapper gets a fresh id built this way.
                    documentId = Guid.NewGuid().ToString().Substring(0, 29),
                    RoutingTransitNum = model.BankInfo.RoutingNumber,
                    BankAccountNum = model.BankInfo.AccountNumber,
                    BankAccountTypeCd = model.BankInfo.AccountType == AccountType.Checking
                        ? BankAccountType.Checking
                        : BankAccountType.Savings,
                    PaymentAmt = model.BankInfo.PaymentAmount,
                    RequestedPaymentDt = paymentDate,
                    TaxpayerDaytimePhoneNum = model.BankInfo.TaxpayerDayTimePhone
                }
            };
        }

        /// <summary>
        /// Turns each Schedule B month into a monthly detail with one daily entry per element of
        /// Amounts, in array order.
        /// </summary>
        static IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail[] MapTaxLiability(IRS941eFileModel model)
        {
            var result = new List<IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail>();

            for (var i = 0; i < model.IRS941.ScheduleB.Months.Length; i++)
            {
                var month = model.IRS941.ScheduleB.Months[i];
                var dailyLiabilities = new List<IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail>();
                // Every element is emitted, including zero amounts, so a 31-element Amounts array
                // yields 31 daily entries.
                for (var d = 0; d < month.Amounts.Length; d++)
                {
                    // Day numbers are 1-based array positions: Amounts[0] becomes DayNum "1".
                    dailyLiabilities.Add(new IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailDailyTaxLiabilityDetail {
                        DayNum = (d+1).ToString(),
                        TaxLiabilityAmt = month.Amounts[d]
                    });
                }

                // Month indexes 0 and 1 map to First and Second; index 2 and any later index map
                // to Third.
                result.Add(new IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetail {
                    TotalTaxLiabilityAmt = month.Total,
                    MonthOfQuarterCd = i == 0 ? IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.First
                        : i == 1 ? IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.Second
                        : IRS941ScheduleBTypeTaxLiabilityQtrMonthlyDetailMonthOfQuarterCd.Third,
                    DailyTaxLiabilityDetail = dailyLiabilities.ToArray()
                });
            }

            return result.ToArray();
        }

        /// <summary>
        /// Chooses the element name that pairs with MapTypeOfDepositor's value. Both methods follow
        /// the same branches so the name and the value match.
        /// </summary>
        static Item2ChoiceType MapTypeOfDepositorName(IRS941eFileModel model)
        {
            if (model.IRS941.Part1.Line10 > 0 && model.IRS941.Part1.Line10 < 2500)
                return Item2ChoiceType.TotalTaxLessThanLimitAmtInd;

            // Id 1 is semiweekly and id 2 is monthly; id 3 and any other value land on the
            // less-than-limit name.
            switch (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId)
            {
                case 1: return Item2ChoiceType.SemiweeklyScheduleDepositorInd;
                case 2: return Item2ChoiceType.MonthlyScheduleDepositorGrp;
                default: return Item2ChoiceType.TotalTaxLessThanLimitAmtInd;
            }
        }

        /// <summary>
        /// Adds the business-closed group only for final returns.
        /// </summary>
        static IRS941TypeBusinessClosedGrp BusinessClosed(IRS941eFileModel model)
        {
            if (!model.IRS941.CompanyInformation.QuarterIRSDepartment.IsFinalReturn)
                return null;

            // A missing FinalDepositDate becomes default(DateTime) through GetValueOrDefault, and
            // the group is still emitted with that value.
            return new IRS941TypeBusinessClosedGrp
            {
                FinalWagesPaidDt = model.IRS941.CompanyInformation.QuarterIRSDepartment.FinalDepositDate.GetValueOrDefault(),
                FutureFilingNotRequiredInd = CheckboxType.X
            };
        }

        /// <summary>
        /// Returns the Item2 value: a plain checkbox for the less-than-limit and semiweekly cases,
        /// or the monthly group for id 2, hence the object return type.
        /// </summary>
        static object MapTypeOfDepositor(IRS941eFileModel model)
        {
            if (model.IRS941.Part1.Line10 > 0 && model.IRS941.Part1.Line10 < 2500)
                return CheckboxType.X;

            switch (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId)
            {
                case 1:
                case 3:
                default:
                    return CheckboxType.X;
                // Only id 2 returns the monthly group. For unknown ids MapTypeOfDepositorName
                // returns the less-than-limit name, which pairs with the checkbox above.
                case 2:
                    // Monthly liabilities and the total are copied from Part 1. All three months
                    // are flagged as specified, so zero months are still sent.
                    return new IRS941TypeMonthlyScheduleDepositorGrp {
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
        }

        /// <summary>
        /// Fills Item1 of the 941 document with one of three results: the balance due as a decimal,
        /// 0m when there is neither a balance due nor an overpayment, or an overpayment group.
        /// </summary>
        static object MapBalanceDueOrOverpayment(IRS941eFileModel model)
        {
            // A positive balance wins, so Overpayment is not read whenever BalanceDue is above
            // zero.
            if (model.IRS941.Part1.BalanceDue > 0)
                return model.IRS941.Part1.BalanceDue;

            // Returns a zero decimal rather than null, so Item1 still carries an amount.
            if (model.IRS941.Part1.Overpayment == 0)
                return 0m;

            // Only the exact text "Reimburse" selects RefundInd. Any other value, including null,
            // selects credit to the next 941 filing.
            return new IRS941TypeOverpaymentGrp {
                OverpaidAmt = model.IRS941.Part1.Overpayment,
                Item = CheckboxType.X,
                ItemElementName = model.IRS941.Part1.ApplyToNextReturnOrReimburse == "Reimburse" ? ItemChoiceType9.RefundInd : ItemChoiceType9.CreditToNext941FilingInd
            };
        }

        /// <summary>
        /// Only reporting agents that have not set DontIncludePreparerInfo include paid preparer
        /// information.
        /// </summary>
        static ReturnHeaderTypePaidPreparerInformationGrp MapPaidPreparer(IRS941eFileModel model)
        {
            if (model.efilerCategory != eFilerCategory.ReportingAgent || model.Preparer.DontIncludePreparerInfo)
                return null;

            // SignatureDt is the moment of mapping, not a stored date. Item1 carries the preparer
            // EIN alongside the PTIN in Item.
            return new ReturnHeaderTypePaidPreparerInformationGrp {
                PreparerPersonNm = model.Preparer.Name.ToEfilePersonNameType(),
                SignatureDt = DateTime.Now,
                Item = model.Preparer.PINs.PTIN,
                ItemElementName = ItemChoiceType7.PTIN,
                PreparerFirmName = new BusinessNameType {
                    BusinessNameLine1Txt = string.IsNullOrWhiteSpace(model.Preparer.CompanyName)
                        ? model.Preparer.Name.ToEfileBusinessNameType()
                        : model.Preparer.CompanyName.ToEfileBusinessNameType()
                },
                Item2 = new USAddressType {
                    AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                    CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.Preparer.Address.State),
                    ZIPCd = model.Preparer.Address.Zip
                },
                Item3 = model.Preparer.Phone,
                Item3ElementName = Item3ChoiceType.PhoneNum,
                EmailAddressTxt = model.Preparer.Email,
                Item1 = model.Preparer.EIN
            };
        }

        /// <summary>
        /// A direct deposit of a refund requires both the "Reimburse" choice and a non-blank
        /// BankInfo account number; otherwise the group is omitted.
        /// </summary>
        static DirectDepositGrpType MapDirectDeposit(IRS941eFileModel model)
        {
            if (model.IRS941.Part1.ApplyToNextReturnOrReimburse != "Reimburse" || string.IsNullOrWhiteSpace(model.BankInfo.AccountNumber))
                return null;

            // Checking maps to CheckingAccountInd and every other AccountType maps to
            // SavingsAccountInd, the same two-way split MapPayment uses.
            return new DirectDepositGrpType {
                RoutingTransitNum = model.BankInfo.RoutingNumber,
                DepositorAccountNum = model.BankInfo.AccountNumber,
                Item = CheckboxType.X,
                ItemElementName = model.BankInfo.AccountType == AccountType.Checking ? ItemChoiceType10.CheckingAccountInd : ItemChoiceType10.SavingsAccountInd
            };
        }

        /// <summary>
        /// Builds the submission-time bank and refund disbursement data from ProcessingInformation,
        /// which may be null. Every read goes through ?., so a null object leaves the bank fields
        /// null.
        /// </summary>
        static ReturnHeaderTypeAdditionalFilerInformation MapAdditionalFilerInformation(IRS941eFileModel model)
        {
            var isDirectDeposit = model.IRS941.Part1.ApplyToNextReturnOrReimburse == "Reimburse";
            // Holds the ProcessingInformation object itself; its routing and account numbers are
            // read from it below.
            var accountNumber = model.IRS941.CompanyInformation.ProcessingInformation;
            // There are three outcomes. Anything other than "Reimburse" gives NotApplicable.
            // "Reimburse" with a blank ProcessingInformation account gives CheckRequested, and
            // "Reimburse" with an account gives DirectDepositRequested. The account checked here
            // comes from ProcessingInformation, whereas MapDirectDeposit checks BankInfo.
            var refundDisbursementCd = isDirectDeposit
                ? string.IsNullOrWhiteSpace(accountNumber?.BankAccountNumber)
                    ? ReturnHeaderTypeAdditionalFilerInformationAtSubmissionFilingGrpRefundDisbursementGrpRefundDisbursementCd.CheckRequested
                    : ReturnHeaderTypeAdditionalFilerInformationAtSubmissionFilingGrpRefundDisbursementGrpRefundDisbursementCd.DirectDepositRequested
                : ReturnHeaderTypeAdditionalFilerInformationAtSubmissionFilingGrpRefundDisbursementGrpRefundDisbursementCd.NotApplicable;
            // The capture timestamp is always filled with the current time in yyyy-MM-ddTHH:mm:ssK
            // form, where K adds the local UTC offset. It is flagged as specified only when a
            // routing number is present.
            return new ReturnHeaderTypeAdditionalFilerInformation {
                AtSubmissionCreationGrp = new ReturnHeaderTypeAdditionalFilerInformationAtSubmissionCreationGrp {
                    RoutingTransitNum = accountNumber?.BankRoutingNumber,
                    DepositorAccountNum = accountNumber?.BankAccountNumber,
                    BankAccountDataCapturedTs = DateTime.Now.ToLocalTime().ToString("yyyy-MM-ddTHH:mm:ssK"),
                    BankAccountDataCapturedTsSpecified = !string.IsNullOrWhiteSpace(accountNumber?.BankRoutingNumber)
                },
                AtSubmissionFilingGrp = new ReturnHeaderTypeAdditionalFilerInformationAtSubmissionFilingGrp {
                    RefundDisbursementGrp = new[] {
                        new ReturnHeaderTypeAdditionalFilerInformationAtSubmissionFilingGrpRefundDisbursementGrp {
                            // There is always exactly one disbursement entry, marked specified
                            // even when the code is NotApplicable. RefundProductElectionInd
                            // mirrors the "Reimburse" choice.
                            RefundDisbursementCd = refundDisbursementCd,
                            RefundDisbursementCdSpecified = true, 
                            DepositorAccountNum = accountNumber?.BankAccountNumber,
                            RoutingTransitNum = accountNumber?.BankRoutingNumber
                        }
                    },
                    RefundProductElectionInd = isDirectDeposit,
                    RefundProductElectionIndSpecified = true
                },
            };
        }
    }
}
