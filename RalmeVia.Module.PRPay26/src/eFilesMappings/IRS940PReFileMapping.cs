/*
 * Builds the Form 940 e-file return from an IRS940eFileModel by registering AutoMapper maps in the
 * static Mapper configuration. Config must run before any Mapper.Map call on these types. The
 * Return map gets its ReturnHeaderType and ReturnData parts through IRS940PartResolver, and
 * ReturnData gets its IRS940 part the same way. Member expressions call the private Map helpers,
 * which read the model and build a fresh group; several return null when the model leaves that
 * group out. Two AfterMap steps run once the parts exist: one links the multi-state indicator to
 * the Schedule A document id, the other sets the document count in ReturnData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Data.Enums;
using RalmeVia.Module.PRPay26.eFiles._940;
using RalmeVia.Module.PRPay26.Models.IRS94X.IRS940;
using RalmeVia.Utils;
using RalmeVia.Utils.Extensions;
using RalmeVia.Utils.Helpers;

namespace RalmeVia.Module.PRPay26.eFilesMappings
{
    /// <summary>
    /// Only static members; the only state kept between calls is what Config registers with
    /// AutoMapper's static Mapper.
    /// </summary>
    public class IRS940PReFileMapping
    {
        /// <summary>
        /// Registers the four maps from IRS940eFileModel: header, 940 form, return data and the
        /// whole return. With the static Mapper API, mapping a type pair that has no registration
        /// fails, so this has to run first.
        /// </summary>
        public static void Config()
        {
            // ReturnTs is the UTC time in the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss) with "Z"
            // appended to mark it as UTC. Item carries the tax year as a string, and
            // ItemElementName TaxYr tells which choice it is. Item1 takes whichever PIN group
            // MapPinGroup returns. SoftwareVersionNum is this assembly's four-part version string.
            Mapper.CreateMap<IRS940eFileModel, ReturnHeaderType>()
                    .ForMember(t => t.ReturnTypeCd, o => o.UseValue(ReturnHeaderTypeReturnTypeCd.Item940))
                    .ForMember(t => t.ReturnTs, o => o.MapFrom(s => DateTime.UtcNow.ToString("s") + "Z"))
                    .ForMember(t => t.DisasterReliefTxt, o => o.Ignore())
                    .ForMember(t => t.ISPNum, o => o.Ignore())
                    .ForMember(t => t.SoftwareId, o => o.UseValue("00000000"))
                    .ForMember(t => t.SoftwareVersionNum, o => o.MapFrom(s => $"{typeof(IRS940PReFileMapping).Assembly.GetName().Version.ToString()}"))
                    .ForMember(t => t.MultSoftwarePackagesUsedInd, o => o.UseValue(false))
                    .ForMember(t => t.Item, o => o.MapFrom(s => s.IRS940.Year.ToString()))
                    .ForMember(t => t.ItemElementName, o => o.UseValue(ItemChoiceType3.TaxYr))
                    .ForMember(t => t.Filer, o => o.MapFrom(s => MapFiler(s)))
                    .ForMember(t => t.Item1, o => o.MapFrom(s => MapPinGroup(s)))
                    .ForMember(t => t.Item2, o => o.MapFrom(s => MapDiscussWithThirdParty(s)))
                    .ForMember(t => t.PaidPreparerInformationGrp, o => o.MapFrom(s => MapPaidPreparer(s)))
                    .ForMember(t => t.binaryAttachmentCnt, o => o.MapFrom(s => "0"))
                    .ForMember(t => t.OriginatorGrp, o => o.MapFrom(s => MapOriginator(s)))
                    .ForMember(t => t.ReportingAgent94XFilerGrp, o => o.MapFrom(s => MapReportingAgentFiler(s)))
                    .ForMember(t => t.FilingSecurityInformation, o => o.MapFrom(s => MapFilingSecurityInformation(s)))
                    .ForMember(t => t.AdditionalFilerInformation, o => o.MapFrom(s => MapAdditionalFilerInformation(s)));

            // Each Guid gives a new documentId made of the first 29 characters of its 36-character
            // hyphenated form, which is four groups plus the first five hex digits of the last
            // group. Amounts use the paired ...Specified flags: most are set true, and the credit
            // and adjustment flags follow the state unemployment condition. MaximumCreditAmt is
            // the form's MaximumCreditAmount only when wages excluded from state unemployment tax
            // are Some or All and AllWagesExcludedFromStateUnempTax is not 0; otherwise it is 0
            // and its flag is false. FUTAAdjustmentAmt always takes the worksheet adjustment, but
            // its flag uses that same condition. When TaxLiability is null, every quarter and the
            // total are 0 and their flags are false. For the agent indicator, Section3504Agent
            // wins over CPEO, and CPEO wins over OtherThirdParty. For example, IsCPEO and
            // IsOtherThirdParty both true gives CPEOInd.
            Mapper.CreateMap<IRS940eFileModel, IRS940>()
                .ForMember(t => t.documentId, o => o.MapFrom(s => Guid.NewGuid().ToString().Substring(0, 29)))
                .ForMember(t => t.SuccessorEmployerInd, o => o.MapFrom(s => s.IRS940.HasSuccessorEmployer ? CheckboxType.X : CheckboxType.X))
                .ForMember(t => t.SuccessorEmployerIndSpecified, o => o.MapFrom(s => s.IRS940.HasSuccessorEmployer))
                .ForMember(t => t.NoPaymentsToEmployeesInd, o => o.MapFrom(s => s.IRS940.HasNoPaymentsThisYear ? CheckboxType.X : CheckboxType.X))
                .ForMember(t => t.NoPaymentsToEmployeesIndSpecified, o => o.MapFrom(s => s.IRS940.HasNoPaymentsThisYear))
                .ForMember(t => t.DependentCareIndSpecified, o => o.MapFrom(s => s.IRS940.Form.HasDependentCare))
                .ForMember(t => t.FringeBenefitsIndSpecified, o => o.MapFrom(s => s.IRS940.Form.HasFringeBenefits))
                .ForMember(t => t.GroupTermLifeInsuranceIndSpecified, o => o.MapFrom(s => s.IRS940.Form.HasGroupTermLifeInsurance))
                .ForMember(t => t.OtherIndSpecified, o => o.MapFrom(s => s.IRS940.Form.HasOther))
                .ForMember(t => t.RetirementPensionIndSpecified, o => o.MapFrom(s => s.IRS940.Form.HasRetirement))
                .ForMember(t => t.WagesAmt, o => o.MapFrom(s => s.IRS940.Form.TotalPayments))
                .ForMember(t => t.WagesAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.ExemptWagesAmt, o => o.MapFrom(s => s.IRS940.Form.PaymentsExemptFromFUTA))
                .ForMember(t => t.ExemptWagesAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.WagesOverLimitAmt, o => o.MapFrom(s => s.IRS940.Form.PaymentsInExcessOf7000))
                .ForMember(t => t.WagesOverLimitAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.TotalExemptWagesAmt, o => o.MapFrom(s => s.IRS940.Form.Subtotal))
                .ForMember(t => t.TotalExemptWagesAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.TotalTaxableWagesAmt, o => o.MapFrom(s => s.IRS940.Form.TotalTaxableFUTAWages))
                .ForMember(t => t.TotalTaxableWagesAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.FUTATaxBeforeAdjustmentAmt, o => o.MapFrom(s => s.IRS940.Form.FUTATaxBeforeAdjustments))
                .ForMember(t => t.FUTATaxBeforeAdjustmentAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.DirectDepositGrp, o => o.MapFrom(s => MapDirectDeposit(s)))

                .ForMember(t => t.MaximumCreditAmt, o => o.MapFrom(s =>
                (s.IRS940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.Some ||
                 s.IRS940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.All) &&
                s.IRS940.Form.AllWagesExcludedFromStateUnempTax != 0 ? s.IRS940.Form.MaximumCreditAmount : 0))

                .ForMember(t => t.MaximumCreditAmtSpecified, o => o.MapFrom(s =>
                (s.IRS940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.Some ||
                 s.IRS940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.All) &&
                s.IRS940.Form.AllWagesExcludedFromStateUnempTax != 0))

                .ForMember(t => t.FUTAAdjustmentAmt, o => o.MapFrom(s => s.IRS940.Form.Worksheet.Adjustment))
                .ForMember(t => t.FUTAAdjustmentAmtSpecified, o => o.MapFrom(s =>
                (s.IRS940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.Some ||
                 s.IRS940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.All) &&
                s.IRS940.Form.AllWagesExcludedFromStateUnempTax != 0))

                .ForMember(t => t.FUTATaxAfterAdjustmentAmt, o => o.MapFrom(s => s.IRS940.Form.TotalTaxAfterAdjustments))
                .ForMember(t => t.FUTATaxAfterAdjustmentAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.TotalTaxDepositAmt, o => o.MapFrom(s => s.IRS940.Form.TaxDepositedForTheYear))
                .ForMember(t => t.TotalTaxDepositAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.Item1, o => o.MapFrom(s => MapMultiState(s)))
                .ForMember(t => t.Item2, o => o.MapFrom(s => MapTypeOverpayment(s)))
                .ForMember(t => t.FirstQuarterTaxLiabilityAmtSpecified, o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null))
                .ForMember(t => t.SecondQuarterTaxLiabilityAmtSpecified, o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null))
                .ForMember(t => t.ThirdQuarterTaxLiabilityAmtSpecified, o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null))
                .ForMember(t => t.FourthQuarterTaxLiabilityAmtSpecified, o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null))
                .ForMember(t => t.TotalTaxLiabilityAmtSpecified, o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null))
                .ForMember(t => t.FirstQuarterTaxLiabilityAmt, o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null ? s.IRS940.Form.TaxLiability.FirsQuarter : 0))
                .ForMember(t => t.SecondQuarterTaxLiabilityAmt, o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null ? s.IRS940.Form.TaxLiability.SecondQuarter : 0))
                .ForMember(t => t.ThirdQuarterTaxLiabilityAmt, o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null ? s.IRS940.Form.TaxLiability.ThirdQuarter : 0))
                .ForMember(t => t.FourthQuarterTaxLiabilityAmt, o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null ? s.IRS940.Form.TaxLiability.FourthQuarter : 0))
                .ForMember(t => t.TotalTaxLiabilityAmt, o => o.MapFrom(s => s.IRS940.Form.TaxLiability != null ? s.IRS940.Form.TaxLiability.Total : 0))
                .ForMember(t => t.Item, o => o.MapFrom(s => CheckboxType.X))
                .ForMember(t => t.ItemSpecified, o => o.MapFrom(s => s.IRS940.CompanyInformation.IsOtherThirdParty || s.IRS940.CompanyInformation.IsCPEO || s.IRS940.CompanyInformation.IsSection3504Agent))
                .ForMember(t => t.ItemElementName, o => o.MapFrom(s => s.IRS940.CompanyInformation.IsSection3504Agent ? ItemChoiceType8.Section3504AgentInd : (s.IRS940.CompanyInformation.IsCPEO ? ItemChoiceType8.CPEOInd : (s.IRS940.CompanyInformation.IsOtherThirdParty ? ItemChoiceType8.OtherThirdPartyInd : (ItemChoiceType8?)null))))
                ;

            // Schedule R is left unset. Schedule A and the payment come from their helpers and may
            // be null.
            Mapper.CreateMap<IRS940eFileModel, ReturnData>()
                .ForMember(t => t.IRS940, o => o.ResolveUsing<IRS940PartResolver<IRS940>>())
                .ForMember(t => t.IRS940ScheduleR, o => o.Ignore())
                .ForMember(t => t.IRS940ScheduleA, o => o.MapFrom(s => MapScheduleA(s)))
                .ForMember(t => t.IRSPayment, o => o.MapFrom(s => MapPayment(s)))
                .AfterMap((m, r) =>
                {
                    // The as-cast gives null when Item1 holds the PR state code or null, so only a
                    // multi-state indicator object gets linked. In that case the single Schedule A
                    // documentId replaces the per-item state codes that MapMultiState put there.
                    var multiState = r.IRS940 != null ? r.IRS940.Item1 as IRS940TypeMultiStateInd : null;
                    if (multiState != null && r.IRS940ScheduleA != null)
                        multiState.referenceDocumentId = new[] { r.IRS940ScheduleA.documentId };
                });

            // The header and the data are each obtained through IRS940PartResolver. The AfterMap
            // below reads r.ReturnData, so it relies on that part having been resolved.
            Mapper.CreateMap<IRS940eFileModel, Return>()
                .ForMember(t => t.ReturnHeader, o => o.ResolveUsing<IRS940PartResolver<ReturnHeaderType>>())
                .ForMember(t => t.ReturnData, o => o.ResolveUsing<IRS940PartResolver<ReturnData>>())
                .AfterMap((m, r) =>
                {
                    // Counts the 940 itself plus each optional document that was actually
                    // produced. For example, a Schedule A and no payment give "2"; both present
                    // give "3".
                    var counter = 1;
                    if (r.ReturnData.IRS940ScheduleA != null) counter++;
                    if (r.ReturnData.IRSPayment != null) counter++;
                    r.ReturnData.documentCnt = counter.ToString();
                })

                ;

        }

        /// <summary>
        /// Builds a new originator group here, separate from the one mapped into OriginatorGrp,
        /// only to read its EFIN. IPDt and IPTm use the local clock, unlike the UTC ReturnTs in the
        /// header.
        /// </summary>
        private static ReturnHeaderTypeFilingSecurityInformation MapFilingSecurityInformation(IRS940eFileModel model)
        {
            var originator = IRS940PReFileMapping.MapOriginator(model);
            string prefixVendor = "O3C";
            // For a Service941 filer the originator EFIN would be "000000", so the company EIN is
            // used instead. Every other category uses the preparer's EFIN.
            var s = model.efilerCategory == EfilerCategories.Service941 ? model.IRS940.CompanyInformation.EIN : originator.EFIN;
            // PadLeft fills up to 13 characters and does not shorten longer input. For example, an
            // EFIN of "123456" becomes the prefix followed by "0000000123456", 16 characters in
            // all.
            var VendorNumber = prefixVendor + s.PadLeft(13, '0');

            return new ReturnHeaderTypeFilingSecurityInformation()
            {
                IPAddress = new IPAddressType()
                {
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
                TotActiveTimePrepSubmissionTs = "0",
                VendorControlNum = VendorNumber
            };
        }

        /// <summary>
        /// Returns the same fixed group for every model; no value is read from the argument.
        /// </summary>
        private static ReturnHeaderTypeAdditionalFilerInformation MapAdditionalFilerInformation(IRS940eFileModel model)
        {
            var additionalFilerInformation = new ReturnHeaderTypeAdditionalFilerInformation
            {
                AtSubmissionFilingGrp = new ReturnHeaderTypeAdditionalFilerInformationAtSubmissionFilingGrp
                {
                    RefundDisbursementGrp = new[]
                    {
                        new ReturnHeaderTypeAdditionalFilerInformationAtSubmissionFilingGrpRefundDisbursementGrp
                        {
                            // The disbursement code is set to Item0, flagged as specified, with
                            // refund product election set to false.
                            RefundDisbursementCd = ReturnHeaderTypeAdditionalFilerInformationAtSubmissionFilingGrpRefundDisbursementGrpRefundDisbursementCd.Item0,
                            RefundDisbursementCdSpecified = true
                        }
                    },
                    RefundProductElectionInd = false,
                    RefundProductElectionIndSpecified = true
                }
            };
            return additionalFilerInformation;
        }

        /// <summary>
        /// Service941 filers file through the online PIN group, so no reporting agent group is
        /// produced for them. Every other category describes the preparer as the reporting agent.
        /// </summary>
        private static ReturnHeaderTypeReportingAgent94XFilerGrp MapReportingAgentFiler(IRS940eFileModel model)
        {
            if (model.efilerCategory == EfilerCategories.Service941)
                return null;
            var filer = new ReturnHeaderTypeReportingAgent94XFilerGrp()
            {
                EIN = model.Preparer.EIN,
                BusinessName = new BusinessNameType()
                {
                },
            };

            // The second address line is filled only when Urbanization is not blank. Enum.Parse on
            // the state name throws ArgumentException if the name is not a StateType member.
            filer.Item = new USAddressType()
            {
                AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                AddressLine2Txt = !string.IsNullOrWhiteSpace(model.Preparer.Address.Urbanization) ? model.Preparer.Address.Urbanization.ToEfileStreetAddressLine() : null,
                CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.Preparer.Address.State.ToString()),
                ZIPCd = model.Preparer.Address.Zip
            };

            // Uses the preparer's company name, falling back to the person's name when the company
            // name is blank. The same value then feeds both the business name line and, when no
            // NameControl is supplied, the derived name control.
            var preparerEFileBusinessName = string.IsNullOrWhiteSpace(model.Preparer.CompanyName) ?
                model.Preparer.Name.ToEfileBusinessNameType() :
                model.Preparer.CompanyName.ToEfileBusinessNameType();

            filer.BusinessName.BusinessNameLine1Txt = preparerEFileBusinessName;

            filer.BusinessNameControlTxt = string.IsNullOrWhiteSpace(model.Preparer.NameControl) ?
                preparerEFileBusinessName.ToEFileNameControl() :
                model.Preparer.NameControl;
            return filer;
        }

        /// <summary>
        /// Returns null when the form has no Schedule A, and then MapMultiState also returns null
        /// for non-PR filers. This documentId is generated independently, and the ReturnData
        /// AfterMap copies it into the multi-state indicator.
        /// </summary>
        private static IRS940ScheduleA MapScheduleA(IRS940eFileModel model)
        {
            if (model.IRS940.Form.ScheduleA == null) return null;

            // The wages total is summed from the items, while the reduction total is taken as
            // stored in ScheduleA.Total rather than recomputed from the items.
            return new IRS940ScheduleA()
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                TotalCreditReductionWagesAmt = model.IRS940.Form.ScheduleA.Items.Sum(x => x.Wages),
                TotalCreditReductionAmt = model.IRS940.Form.ScheduleA.Total,
                CreditReductionGrp = MapCreditReduction(model)
            };
        }

        /// <summary>
        /// The Service941 category gets EFIN "000000" and originator type Item1; every other
        /// category gets the preparer's EFIN and Item2.
        /// </summary>
        private static ReturnHeaderTypeOriginatorGrp MapOriginator(IRS940eFileModel s)
        {
            return new ReturnHeaderTypeOriginatorGrp()
            {
                EFIN = s.efilerCategory == EfilerCategories.Service941 ? "000000" : s.Preparer.PINs.EFIN,
                OriginatorTypeCd = s.efilerCategory == EfilerCategories.Service941 ? OriginatorType.Item1 : OriginatorType.Item2
            };
        }

        /// <summary>
        /// Reads the company data from model.CompanyInformation, while the form map reads agent
        /// flags from model.IRS940.CompanyInformation. The name control is upper-cased as stored.
        /// The state name goes through Enum.Parse, so a name outside StateType throws.
        /// </summary>
        private static ReturnHeaderTypeFiler MapFiler(IRS940eFileModel s)
        {
            return new ReturnHeaderTypeFiler()
            {
                BusinessName = new BusinessNameType()
                {
                    BusinessNameLine1Txt = s.CompanyInformation.CompanyName.ToEfileBusinessNameType(),
                },
                BusinessNameControlTxt = s.CompanyInformation.ControlName.ToUpper(),
                EIN = s.CompanyInformation.EIN,
                Item = new USAddressType()
                {
                    AddressLine1Txt = s.CompanyInformation.IRSAddress.Street.ToEfileStreetAddressLine(),
                    CityNm = s.CompanyInformation.IRSAddress.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), s.CompanyInformation.IRSAddress.State.ToString()),
                    ZIPCd = s.CompanyInformation.IRSAddress.Zip
                }
            };
        }

        /// <summary>
        /// A blank or whitespace account number means no direct deposit group. Checking selects one
        /// account type code, and any other AccountType selects the other.
        /// </summary>
        private static DirectDepositGrpType MapDirectDeposit(IRS940eFileModel model)
        {
            if (string.IsNullOrWhiteSpace(model.BankInfo.AccountNumber))
                return null;

            return new DirectDepositGrpType
            {
                RoutingTransitNum = model.BankInfo.RoutingNumber,
                DepositorAccountNum = model.BankInfo.AccountNumber,
                Item = CheckboxType.X,
                ItemElementName = model.BankInfo.AccountType == AccountType.Checking ?
                ItemChoiceType10.DepositorAccountTypeCd_X2611S86 : ItemChoiceType10.DepositorAccountTypeCd_X30639a4
            };
        }

        /// <summary>
        /// Returns a one-element IRSPayment array typed as object, or null when either the 940 PR
        /// amount or the bank payment amount is zero.
        /// </summary>
        private static object MapPayment(IRS940eFileModel model)
        {
            if (model._940PRAmount == 0 || model.BankInfo.PaymentAmount == 0)
                return null;

            DateTime paymentdate;
            // An unparseable, empty or null PaymentDate makes TryParse fail, so the payment is
            // requested for the current local time. Parsing follows the current culture.
            if (!DateTime.TryParse(model.BankInfo.PaymentDate, out paymentdate))
                paymentdate = DateTime.Now;

            return new IRSPayment[]{
                new IRSPayment()
                {
                    documentId = Guid.NewGuid().ToString().Substring(0, 29),
                    RoutingTransitNum = model.BankInfo.RoutingNumber,
                    BankAccountNum = model.BankInfo.AccountNumber,
                    BankAccountTypeCd = model.BankInfo.AccountType == AccountType.Checking ? BankAccountType.Item1 : BankAccountType.Item2,
                    PaymentAmt = model.BankInfo.PaymentAmount,
                    RequestedPaymentDt = paymentdate,
                    TaxpayerDaytimePhoneNum = model.BankInfo.TaxpayerDayTimePhone
                }
            };
        }

        /// <summary>
        /// The result goes into the form's Item2 choice. It is the BalanceDue amount itself when it
        /// is positive, an overpayment group when tax after adjustments is below the deposits, and
        /// otherwise null. For example, BalanceDue 0, tax 420 and deposits 500 give the group;
        /// equal tax and deposits give null.
        /// </summary>
        private static object MapTypeOverpayment(IRS940eFileModel model)
        {
            if (model.IRS940.Form.BalanceDue > 0)
                return model.IRS940.Form.BalanceDue;

            if (model.IRS940.Form.TotalTaxAfterAdjustments < model.IRS940.Form.TaxDepositedForTheYear)
            {
                // Reimburse selects BoxIsReimbursedInstead; ApplyToNextReturn and every other
                // value select BoxIsforFilingAmendedReturn.
                var appliedToNextReturn = model.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.ApplyToNextReturn ?
                                          ItemChoiceType9.BoxIsforFilingAmendedReturn : model.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.Reimburse ?
                                          ItemChoiceType9.BoxIsReimbursedInstead : ItemChoiceType9.BoxIsforFilingAmendedReturn;
                // OverpaidAmt is always copied from Form.Overpayment, but it is flagged as
                // specified only when one of the two choices was made.
                var specified = model.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.ApplyToNextReturn ||
                                model.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.Reimburse;

                return new IRS940TypeOverpaymentGrp()
                {
                    Item = CheckboxType.X,
                    ItemElementName = appliedToNextReturn,
                    OverpaidAmt = model.IRS940.Form.Overpayment,
                    OverpaidAmtSpecified = specified
                };
            }

            return null;
        }

        /// <summary>
        /// For a Puerto Rico only filer this returns the state code instead of the multi-state
        /// indicator. A non-PR filer without Schedule A returns null. Otherwise the reference
        /// document id is set to the Schedule A document id after ReturnData is mapped.
        /// </summary>
        private static object MapMultiState(IRS940eFileModel model)
        {
            // A PR-only filer never gets the multi-state indicator, even when a Schedule A exists.
            if (model.IRS940.Form.WhereYouRequiredToPay == WhereYouRequiredToPay.PROnly)
                return FUTAStateCdType.PR;
            if (model.IRS940.Form.ScheduleA == null) return null;
            // Until the ReturnData AfterMap replaces it, the array holds one state string per
            // Schedule A item, in item order.
            return new IRS940TypeMultiStateInd()
            {
                Value = CheckboxType.X,
                referenceDocumentId = model.IRS940.Form.ScheduleA.Items.Select(x => x.State).ToArray()
            };
        }

        /// <summary>
        /// Produces one credit reduction group per Schedule A item, in item order. A missing or
        /// empty item list gives null instead of an empty array.
        /// </summary>
        private static IRS940ScheduleATypeCreditReductionGrp[] MapCreditReduction(IRS940eFileModel model)
        {
            if (model.IRS940.Form.ScheduleA?.Items == null)
                return null;
            if (model.IRS940.Form.ScheduleA.Items.Count == 0)
                return null;

            var creditreductions = new List<IRS940ScheduleATypeCreditReductionGrp>();

            foreach (var item in model.IRS940.Form.ScheduleA.Items)
            {
                // Parsing ignores case, so "ny" matches a member named NY. A state string that is
                // not a FUTAStateCdType name throws ArgumentException.
                var state = (FUTAStateCdType)Enum.Parse(typeof(FUTAStateCdType), item.State, true);

                creditreductions.Add(new IRS940ScheduleATypeCreditReductionGrp()
                {
                    CreditReductionAmt = item.Reduction,
                    CreditReductionRt = item.Rate,
                    FUTAStateCd = state
                });
            }
            return creditreductions.ToArray();
        }

        /// <summary>
        /// Returns null when the preparer asked to be left out. Otherwise the PTIN is the
        /// identifying Item and the signature date is the moment of mapping. Unlike the reporting
        /// agent group, no Urbanization line is added to the address.
        /// </summary>
        private static ReturnHeaderTypePaidPreparerInformationGrp MapPaidPreparer(IRS940eFileModel model)
        {
            if (model.Preparer.DontIncludePreparerInfo)
                return null;

            return new ReturnHeaderTypePaidPreparerInformationGrp()
            {
                PreparerPersonNm = model.Preparer.Name.ToEfilePersonNameType(),
                SignatureDt = DateTime.Now,
                Item = model.Preparer.PINs.PTIN,
                ItemElementName = ItemChoiceType7.PTIN,
                PreparerFirmName = new BusinessNameType() { BusinessNameLine1Txt = string.IsNullOrWhiteSpace(model.Preparer.CompanyName) ? model.Preparer.Name.ToEfileBusinessNameType() : model.Preparer.CompanyName.ToEfileBusinessNameType() },
                Item2 = new USAddressType()
                {
                    AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                    CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                    StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.Preparer.Address.State.ToString()),
                    ZIPCd = model.Preparer.Address.Zip,
                },
                Item3 = model.Preparer.Phone,
                Item3ElementName = Item3ChoiceType.PhoneNum,
                EmailAddressTxt = model.Preparer.Email,
                Item1 = model.Preparer.EIN
            };
        }

        /// <summary>
        /// Returns null unless third-party discussion is permitted. Only the designee name goes
        /// through ReplaceSpecialCharacters; the PIN and phone are copied as entered.
        /// </summary>
        private static ReturnHeaderTypeDiscussWithThirdPartyYesGrp MapDiscussWithThirdParty(
            IRS940eFileModel model)
        {
            if (!model.BankInfo.PermitThirdPartyDiscuss)
                return null;

            return new ReturnHeaderTypeDiscussWithThirdPartyYesGrp
            {
                DiscussWithThirdPartyYesInd = CheckboxType.X,
                ThirdPartyDesigneeNm = model.BankInfo.ThirdPartyName.ReplaceSpecialCharacters(),
                ThirdPartyDesigneePIN = model.BankInfo.ThirdPartyPIN,
                Item = model.BankInfo.ThirdPartyPhone,
                ItemElementName = ItemChoiceType6.ThirdPartyDesigneePhoneNum
            };
        }

        /// <summary>
        /// Returns object because the header's Item1 accepts either group type. Service941 filers
        /// sign with the company's authorized contact and online filer PIN, dated now.
        /// </summary>
        private static object MapPinGroup(IRS940eFileModel model)
        {
            if (model.efilerCategory == EfilerCategories.Service941)
                return new ReturnHeaderTypeOnlineFilerPINGrp
                {
                    PersonNm = model.CompanyInformation.IRSAuthorized.ContactName.ToEfilePersonNameType(),
                    PersonTitleTxt = model.CompanyInformation.IRSAuthorized.Title.ReplaceSpecialCharacters(),
                    Item = model.CompanyInformation.Phone,
                    ItemElementName = ItemChoiceType5.DaytimePhoneNum,
                    OnlineFilerPIN = model.CompanyInformation.IRSAuthorized.PIN,
                    SignatureDt = DateTime.Now,
                    JuratDisclosureCd = ReturnHeaderTypeOnlineFilerPINGrpJuratDisclosureCd.ONLINEFILERPIN
                };

            // Every other category signs as reporting agent with the preparer's 94x PIN.
            return new ReturnHeaderTypeReportingAgentPINGrp
            {
                JuratDisclosureCd = ReturnHeaderTypeReportingAgentPINGrpJuratDisclosureCd.REPORTINGAGENTPIN,
                PIN = model.Preparer.PINs._94xPIN,
                RAPINEnteredByCd = ReturnHeaderTypeReportingAgentPINGrpRAPINEnteredByCd.REPORTINGAGENT
            };


        }
    }
}
