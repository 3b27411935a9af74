/*
 * Builds the AutoMapper maps that turn an IRS940eFileModel into a 940-PR electronic return: the
 * return header, the form body, an optional Schedule A, an optional payment, and the enclosing
 * Return that holds them. Config registers the maps in AutoMapper's static Mapper, so it has to
 * run before any Mapper.Map call that uses them. The Return map gets its header and data through
 * IRS940PartResolver and then fills in the document count after mapping. The private helpers build
 * the nested groups and return null when a section doesn't apply. efilerCategory decides which
 * groups are built: Paid gives the online-filer PIN group and the OnlinePayroll originator, and
 * any other category gives the reporting-agent groups. Timestamps, signature dates and document
 * ids are produced while a map runs, so mapping the same model twice gives different values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.eFiles;
using RalmeVia.Module.PRPay17.eFiles._940;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay17.eFilesMappings
{
    public class IRS940PReFileMapping
    {
        /// <summary>
        /// Registers four maps. The order of registration doesn't matter, because the MapFrom
        /// lambdas and the resolvers run only when a map executes, not when it is created.
        /// </summary>
        public static void Config()
        {
            // The header map takes filer, PIN, preparer, originator and agent data from the model.
            // Fixed codes identify the return as a 940 filed for one tax year.
            Mapper.CreateMap<IRS940eFileModel, ReturnHeaderType>()
                .ForMember(t => t.ReturnTypeCd, o =>
                {
                    // UseValue sets one constant at configuration time, so every header carries
                    // the 940 return type code.
                    o.UseValue(ReturnHeaderTypeReturnTypeCd.Item940);
                })
                .ForMember(t => t.ReturnTs, o =>
                {
                    // The format gives a sortable UTC timestamp such as 2024-01-31T14:05:00Z,
                    // taken at mapping time rather than from the model.
                    o.MapFrom(s => DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture));
                })
                .ForMember(t => t.DisasterReliefTxt, o =>
                {
                    // Ignore tells AutoMapper to leave this member unmapped, so it keeps its
                    // default value.
                    o.Ignore();
                })
                .ForMember(t => t.ISPNum, o =>
                {
                    o.Ignore();
                })
                .ForMember(t => t.SoftwareId, o =>
                {
                    o.UseValue("<SOFTWARE_ID>");
                })
                .ForMember(t => t.SoftwareVersionNum, o =>
                {
                    o.MapFrom(s =>
                        typeof(IRS940PReFileMapping).Assembly.GetName().Version.ToString());
                })
                .ForMember(t => t.MultSoftwarePackagesUsedInd, o =>
                {
                    o.UseValue(false);
                })
                .ForMember(t => t.Item, o =>
                {
                    // Year is turned into its plain string form, for example 2023 becomes "2023".
                    o.MapFrom(s => $"{s.IRS940.Year}");
                })
                .ForMember(t => t.ItemElementName, o =>
                {
                    // This names which choice Item holds, so the string above is read as the tax
                    // year.
                    o.UseValue(ItemChoiceType1.TaxYr);
                })
                .ForMember(t => t.Filer, o =>
                {
                    // MapFiler builds the employer's name, control name, EIN and IRS address.
                    o.MapFrom(s => MapFiler(s));
                })
                .ForMember(t => t.Item1, o =>
                {
                    // Item1 is typed object because it takes one of two PIN group types.
                    // MapPinGroup chooses between them by efilerCategory.
                    o.MapFrom(s => MapPinGroup(s));
                })
                .ForMember(t => t.Item2, o =>
                {
                    // This is null unless third-party discussion is permitted.
                    o.MapFrom(s => MapDiscussWithThirdParty(s));
                })
                .ForMember(t => t.PaidPreparerInformationGrp, o =>
                {
                    // This is null unless the preparer has chosen to include preparer information.
                    o.MapFrom(s => MapPaidPreparer(s));
                })
                .ForMember(t => t.binaryAttachmentCnt, o =>
                {
                    // Attachments are never added, so the count is always the string "0".
                    o.MapFrom(s => "0");
                })
                .ForMember(t => t.OriginatorGrp, o =>
                {
                    o.MapFrom(s => MapOriginator(s));
                })
                .ForMember(t => t.ReportingAgent94XFilerGrp, o =>
                {
                    // This is null for the Paid category, so the reporting-agent group appears
                    // only for other categories.
                    o.MapFrom(s => MapReportingAgentFiler(s));
                });

            // The form body map copies the form's amounts. Most amounts get a Specified flag that
            // is always true; the flags for maximum credit, adjustment and quarterly liability
            // depend on the data.
            Mapper.CreateMap<IRS940eFileModel, IRS940_940PR>()
                .ForMember(t => t.documentId, o =>
                {
                    // The Guid's standard string is 36 characters long and is cut to its first 29,
                    // four hyphens included. For example "1b4e28ba-2fa1-11d2-883f-0016d3cca427"
                    // becomes "1b4e28ba-2fa1-11d2-883f-0016d".
                    o.MapFrom(s => Guid.NewGuid().ToString().Substring(0, 29));
                })
                .ForMember(t => t.SuccessorEmployerInd, o =>
                {
                    o.MapFrom(s => s.IRS940.HasSuccessorEmployer ? CheckboxType.X : CheckboxType.X);
                })
                .ForMember(t => t.SuccessorEmployerIndSpecified, o =>
                {
                    // The Specified flag carries the model's boolean, so a false value leaves the
                    // successor-employer checkbox not specified.
                    o.MapFrom(s => s.IRS940.HasSuccessorEmployer);
                })
                .ForMember(t => t.NoPaymentsToEmployeesInd, o =>
                {
                    o.MapFrom(s => s.IRS940.HasNoPaymentsThisYear ? CheckboxType.X : CheckboxType.X);
                })
                .ForMember(t => t.NoPaymentsToEmployeesIndSpecified, o =>
                {
                    // This works like the successor flag: the Specified value follows
                    // HasNoPaymentsThisYear.
                    o.MapFrom(s => s.IRS940.HasNoPaymentsThisYear);
                })
                .ForMember(t => t.DependentCareIndSpecified, o =>
                {
                    // For the five fringe-payment categories that follow, this map sets only the
                    // Specified flags, each from the matching boolean on the form.
                    o.MapFrom(s => s.IRS940.Form.HasDependentCare);
                })
                .ForMember(t => t.FringeBenefitsIndSpecified, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.HasFringeBenefits);
                })
                .ForMember(t => t.GroupTermLifeInsuranceIndSpecified, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.HasGroupTermLifeInsurance);
                })
                .ForMember(t => t.OtherIndSpecified, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.HasOther);
                })
                .ForMember(t => t.RetirementPensionIndSpecified, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.HasRetirement);
                })
                .ForMember(t => t.WagesAmt, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.TotalPayments);
                })
                .ForMember(t => t.WagesAmtSpecified, o =>
                {
                    o.UseValue(true);
                })
                .ForMember(t => t.ExemptWagesAmt, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.PaymentsExemptFromFUTA);
                })
                .ForMember(t => t.ExemptWagesAmtSpecified, o =>
                {
                    o.UseValue(true);
                })
                .ForMember(t => t.WagesOverLimitAmt, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.PaymentsInExcessOf7000);
                })
                .ForMember(t => t.WagesOverLimitAmtSpecified, o =>
                {
                    o.UseValue(true);
                })
                .ForMember(t => t.TotalExemptWagesAmt, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.Subtotal);
                })
                .ForMember(t => t.TotalExemptWagesAmtSpecified, o =>
                {
                    o.UseValue(true);
                })
                .ForMember(t => t.TotalTaxableWagesAmt, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.TotalTaxableFUTAWages);
                })
                .ForMember(t => t.TotalTaxableWagesAmtSpecified, o =>
                {
                    o.UseValue(true);
                })
                .ForMember(t => t.FUTATaxBeforeAdjustmentAmt, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.FUTATaxBeforeAdjustments);
                })
                .ForMember(t => t.FUTATaxBeforeAdjustmentAmtSpecified, o =>
                {
                    o.UseValue(true);
                })
                .ForMember(t => t.MaximumCreditAmt, o =>
                {
                    // The maximum credit applies only when all wages were excluded from state
                    // unemployment tax. For example, All with 1,200.00 excluded gives 1200.00 and
                    // Specified true; Some, or any other value, gives 0.00 and Specified false.
                    o.MapFrom(s => s.IRS940.Form.WagesExcludedFromStateUnempTax == WagesExcludedFromStateUnempTax.All
                        ? s.IRS940.Form.AllWagesExcludedFromStateUnempTax
                        : 0.00m);
                })
                .ForMember(t => t.MaximumCreditAmtSpecified, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.WagesExcludedFromStateUnempTax ==
                                   WagesExcludedFromStateUnempTax.All);
                })
                .ForMember(t => t.FUTAAdjustmentAmt, o =>
                {
                    // The worksheet adjustment is always copied. Whether it counts as present is
                    // decided separately, by the flag below.
                    o.MapFrom(s => s.IRS940.Form.Worksheet.Adjustment);
                })
                .ForMember(t => t.FUTAAdjustmentAmtSpecified, o =>
                {
                    // This is true only in the Some case, which is the opposite of the maximum
                    // credit case. Under All the adjustment is present but not specified.
                    o.MapFrom(s => s.IRS940.Form.WagesExcludedFromStateUnempTax ==
                                   WagesExcludedFromStateUnempTax.Some);
                })
                .ForMember(t => t.FUTATaxAfterAdjustmentAmt, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.TotalTaxAfterAdjustments);
                })
                .ForMember(t => t.FUTATaxAfterAdjustmentAmtSpecified, o =>
                {
                    o.UseValue(true);
                })
                .ForMember(t => t.TotalTaxDepositAmt, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.TaxDepositedForTheYear);
                })
                .ForMember(t => t.TotalTaxDepositAmtSpecified, o =>
                {
                    o.UseValue(true);
                })
                .ForMember(t => t.Item, o =>
                {
                    // Item holds either a state code enum, a multi-state indicator, or null. See
                    // MapMultiState.
                    o.MapFrom(s => MapMultiState(s));
                })
                .ForMember(t => t.Item1, o =>
                {
                    // Item1 holds either the balance due as a decimal, an overpayment group, or
                    // null. See MapTypeOverpayment.
                    o.MapFrom(s => MapTypeOverpayment(s));
                })
                .ForMember(t => t.FirstQuarterTaxLiabilityAmtSpecified, o =>
                {
                    // All five liability flags and amounts depend on one null check. With no
                    // TaxLiability, every quarter and the total become 0.00 and are marked not
                    // specified.
                    o.MapFrom(s => s.IRS940.Form.TaxLiability != null);
                })
                .ForMember(t => t.SecondQuarterTaxLiabilityAmtSpecified, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.TaxLiability != null);
                })
                .ForMember(t => t.ThirdQuarterTaxLiabilityAmtSpecified, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.TaxLiability != null);
                })
                .ForMember(t => t.FourthQuarterTaxLiabilityAmtSpecified, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.TaxLiability != null);
                })
                .ForMember(t => t.TotalTaxLiabilityAmtSpecified, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.TaxLiability != null);
                })
                .ForMember(t => t.FirstQuarterTaxLiabilityAmt, o =>
                {
                    // FirsQuarter is the model's own property name. It is read only after the null
                    // check.
                    o.MapFrom(s =>
                        s.IRS940.Form.TaxLiability != null ? s.IRS940.Form.TaxLiability.FirsQuarter : 0.00m);
                })
                .ForMember(t => t.SecondQuarterTaxLiabilityAmt, o =>
                {
                    o.MapFrom(s =>
                        s.IRS940.Form.TaxLiability != null ? s.IRS940.Form.TaxLiability.SecondQuarter : 0.00m);
                })
                .ForMember(t => t.ThirdQuarterTaxLiabilityAmt, o =>
                {
                    o.MapFrom(s =>
                        s.IRS940.Form.TaxLiability != null ? s.IRS940.Form.TaxLiability.ThirdQuarter : 0.00m);
                })
                .ForMember(t => t.FourthQuarterTaxLiabilityAmt, o =>
                {
                    o.MapFrom(s =>
                        s.IRS940.Form.TaxLiability != null ? s.IRS940.Form.TaxLiability.FourthQuarter : 0.00m);
                })
                .ForMember(t => t.TotalTaxLiabilityAmt, o =>
                {
                    o.MapFrom(s => s.IRS940.Form.TaxLiability != null ? s.IRS940.Form.TaxLiability.Total : 0.00m);
                });

            // The return data map puts the form body, Schedule A and payment side by side.
            // Schedule R is always left unset.
            Mapper.CreateMap<IRS940eFileModel, ReturnData>()
                .ForMember(t => t.IRS940_940PR, o =>
                {
                    // The form body is obtained through the resolver rather than by a direct
                    // MapFrom.
                    o.ResolveUsing<IRS940PartResolver<IRS940_940PR>>();
                })
                .ForMember(t => t.IRS940ScheduleA, o =>
                {
                    // This is null when the form has no Schedule A. The document count below
                    // relies on that null.
                    o.MapFrom(s => MapScheduleA(s));
                })
                .ForMember(t => t.IRS940ScheduleR, o =>
                {
                    o.Ignore();
                })
                .ForMember(t => t.IRSPayment2, o =>
                {
                    // This is null when either amount checked in MapPayment is zero.
                    o.MapFrom(s => MapPayment(s));
                });

            // The top-level map resolves the header and the data first. AfterMap then runs on the
            // finished Return, so it can inspect the child documents that were built.
            Mapper.CreateMap<IRS940eFileModel, Return>()
                .ForMember(t => t.ReturnHeader, o =>
                {
                    o.ResolveUsing<IRS940PartResolver<ReturnHeaderType>>();
                })
                .ForMember(t => t.ReturnData, o =>
                {
                    o.ResolveUsing<IRS940PartResolver<ReturnData>>();
                })
                .AfterMap((m, r) =>
                {
                    // The count starts at 1 for the 940-PR itself. For example, with Schedule A
                    // present and no payment it is 2, and with both present it is 3.
                    var amount = 1;

                    if (r.ReturnData.IRS940ScheduleA != null)
                        amount += 1;

                    if (r.ReturnData.IRSPayment2 != null)
                        amount += 1;

                    // The count is stored as a string. It is recomputed on every mapping, so it
                    // always matches the children that were actually created.
                    r.ReturnData.documentCnt = amount.ToString();
                });
        }

        /// <summary>
        /// Builds the reporting agent's identity from the preparer data. For the Paid category it
        /// builds nothing.
        /// </summary>
        private static ReturnHeaderTypeReportingAgent94XFilerGrp MapReportingAgentFiler(IRS940eFileModel model)
        {
            if (model.efilerCategory == EfilerCategory.Paid)
                return null;

            var filer = new ReturnHeaderTypeReportingAgent94XFilerGrp();

            filer.EIN = model.Preparer.EIN;

            filer.BusinessName = new BusinessNameType();

            // Enum.Parse matches case-sensitively against StateType's member names, so a state
            // string that is not a member name throws instead of being skipped.
            filer.Item = new USAddressType
            {
                AddressLine1Txt = model.Preparer.Address.Street.ToEfileStreetAddressLine(),
                AddressLine2Txt = string.IsNullOrWhiteSpace(model.Preparer.Address.Urbanization)
                    ? null
                    : model.Preparer.Address.Urbanization.ToEfileStreetAddressLine(),
                CityNm = model.Preparer.Address.City.ReplaceSpecialCharacters(),
                StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), model.Preparer.Address.State),
                ZIPCd = model.Preparer.Address.Zip
            };

            // The business name is the company name when one is given, otherwise the preparer's
            // personal name, and it is formatted the same way in either case.
            var businessName = string.IsNullOrWhiteSpace(model.Preparer.CompanyName)
                ? model.Preparer.Name.ToEfileBusinessNameType()
                : model.Preparer.CompanyName.ToEfileBusinessNameType();
            filer.BusinessName.BusinessNameLine1Txt = businessName;
            // A name control entered for the preparer takes precedence. Otherwise one is derived
            // from the chosen business name.
            filer.BusinessNameControlTxt = string.IsNullOrWhiteSpace(model.Preparer.NameControl)
                ? businessName.ToEFileNameControl()
                : model.Preparer.NameControl;

            return filer;
        }

        /// <summary>
        /// Schedule A is built only when the form has one. Its wage total is the sum of the wages
        /// of its items.
        /// </summary>
        private static IRS940ScheduleA MapScheduleA(IRS940eFileModel model)
        {
            if (model.IRS940.Form.ScheduleA == null)
                return null;

            // Each document gets its own 29-character id, made the same way as the form body's id.
            return new IRS940ScheduleA
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                TotalCreditReductionWagesAmt = model.IRS940.Form.ScheduleA.Items.Sum(x => x.Wages),
                TotalCreditReductionAmt = model.IRS940.Form.ScheduleA.Total,
                CreditReductionGrp = MapCreditReduction(model)
            };
        }

        /// <summary>
        /// A Paid filer is sent with the fixed EFIN and the OnlinePayroll type. Every other
        /// category uses the preparer's EFIN and the ERO type.
        /// </summary>
        private static ReturnHeaderTypeOriginatorGrp MapOriginator(IRS940eFileModel s)
        {
            return new ReturnHeaderTypeOriginatorGrp
            {
                EFIN = s.efilerCategory == EfilerCategory.Paid ? "<EFIN>": s.Preparer.PINs.EFIN,
                OriginatorTypeCd = s.efilerCategory == EfilerCategory.Paid
                    ? OriginatorType.OnlinePayroll
                    : OriginatorType.ERO
            };
        }

        /// <summary>
        /// The name control is upper-cased, and only the first address line is filled. The filer's
        /// IRS address has no second line here.
        /// </summary>
        private static ReturnHeaderTypeFiler MapFiler(IRS940eFileModel s)
        {
            var filer = new ReturnHeaderTypeFiler
            {
                BusinessName = new BusinessNameType
                {
                    BusinessNameLine1Txt = s.CompanyInformation.CompanyName.ToEfileBusinessNameType()
                },
                BusinessNameControlTxt = s.CompanyInformation.ControlName.ToUpper(),
                EIN = s.CompanyInformation.EIN
            };

            filer.Item = new USAddressType
            {
                AddressLine1Txt = s.CompanyInformation.IRSAddress.Street.ToEfileStreetAddressLine(),
                CityNm = s.CompanyInformation.IRSAddress.City.ReplaceSpecialCharacters(),
                StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), s.CompanyInformation.IRSAddress.State),
                ZIPCd = s.CompanyInformation.IRSAddress.Zip
            };

            return filer;
        }

        /// <summary>
        /// A payment document is made only when both the 940-PR amount and the bank payment amount
        /// are non-zero.
        /// </summary>
        private static object MapPayment(IRS940eFileModel model)
        {
            if (model._940PRAmount == 0.00m ||
                model.BankInfo.PaymentAmount == 0.00m)
                return null;

            // The date string is parsed with the current culture. When it can't be parsed, today's
            // local date and time are used instead.
            if (!DateTime.TryParse(model.BankInfo.PaymentDate, out var paymentDate))
                paymentDate = DateTime.Now;

            return new IRSPayment2
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 29),
                RoutingTransitNum = model.BankInfo.RoutingNumber,
                BankAccountNum = model.BankInfo.AccountNumber,
                BankAccountTypeCd = model.BankInfo.AccountType == AccountType.Checking
                    ? BankAccountType.Item1
                    : BankAccountType.Item2,
                PaymentAmt = model.BankInfo.PaymentAmount,
                RequestedPaymentDt = paymentDate,
                TaxpayerDaytimePhoneNum = model.BankInfo.TaxpayerDayTimePhone
            };
        }

        /// <summary>
        /// The result depends on three cases, checked in order. A positive balance due returns the
        /// decimal itself. Tax after adjustments below deposits returns an overpayment group.
        /// Anything else, such as tax exactly equal to deposits, returns null.
        /// </summary>
        private static object MapTypeOverpayment(IRS940eFileModel model)
        {
            if (model.IRS940.Form.BalanceDue > 0.00m)
            {
                return model.IRS940.Form.BalanceDue;
            }

            // For example, tax of 420.00 after adjustments with 500.00 deposited reaches this
            // branch. The group then reports Form.Overpayment, not a difference computed here.
            if (model.IRS940.Form.TotalTaxAfterAdjustments < model.IRS940.Form.TaxDepositedForTheYear)
            {
                // An unset choice falls back to ApplyToNextReturn as the element name. The
                // Specified flag below is false in that case, so no amount counts as present.
                var elementName = model.IRS940.Form.ApplyToNextReturnOrReimburse ==
                                  ApplyToNextReturnOrReimburse.ApplyToNextReturn
                    ? ItemChoiceType6.ApplyToNextReturn
                    : model.IRS940.Form.ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.Reimburse
                        ? ItemChoiceType6.Reimburse
                        : ItemChoiceType6.ApplyToNextReturn;

                var overpaidAmtSpecified = model.IRS940.Form.ApplyToNextReturnOrReimburse ==
                                           ApplyToNextReturnOrReimburse.ApplyToNextReturn || model.IRS940.Form
                                               .ApplyToNextReturnOrReimburse == ApplyToNextReturnOrReimburse.Reimburse;

                return new IRS940TypeOverpaymentGrp
                {
                    Item = CheckboxType.X,
                    ItemElementName = elementName,
                    OverpaidAmt = model.IRS940.Form.Overpayment,
                    OverpaidAmtSpecified = overpaidAmtSpecified
                };
            }

            return null;
        }

        /// <summary>
        /// A filer that paid only in PR gets the PR state code. Otherwise a multi-state indicator
        /// is built from Schedule A's states, or null when there is no Schedule A.
        /// </summary>
        private static object MapMultiState(IRS940eFileModel model)
        {
            if (model.IRS940.Form.WhereYouRequiredToPay == WhereYouRequiredToPay.PROnly)
                return FUTAStateCdType.PR;

            if (model.IRS940.Form.ScheduleA == null)
                return null;

            return new IRS940TypeMultiStateInd
            {
                Value = CheckboxType.X,
                referenceDocumentId = model.IRS940.Form.ScheduleA.Items.Select(x => x.State).ToArray()
            };
        }

        /// <summary>
        /// Returns null when the item list is missing or empty, so an empty array is never
        /// produced.
        /// </summary>
        private static IRS940ScheduleATypeCreditReductionGrp[] MapCreditReduction(IRS940eFileModel model)
        {
            if (model.IRS940.Form.ScheduleA?.Items == null)
                return null;

            if (model.IRS940.Form.ScheduleA.Items.Count == 0)
                return null;

            var grp = new List<IRS940ScheduleATypeCreditReductionGrp>();

            foreach (var item in model.IRS940.Form.ScheduleA.Items)
            {
                // This parse ignores case, unlike the StateType parses in the address helpers, so
                // "pr" and "PR" both match. A name that matches no member still throws.
                var state = (FUTAStateCdType)Enum.Parse(typeof(FUTAStateCdType), item.State, true);
                grp.Add(new IRS940ScheduleATypeCreditReductionGrp
                {
                    CreditReductionAmt = item.Reduction,
                    CreditReductionRt = item.Rate,
                    FUTAStateCd = state
                });
            }

            return grp.ToArray();
        }

        /// <summary>
        /// The preparer block is built only when IncludePreparerInfo is set. Its signature date is
        /// the local time at mapping.
        /// </summary>
        private static object MapPaidPreparer(IRS940eFileModel model)
        {
            if (!model.Preparer.IncludePreparerInfo)
                return null;

            return new ReturnHeaderTypePaidPreparerInformationGrp
            {
                PreparerPersonNm = model.Preparer.Name.ToEfilePersonNameType(),
                SignatureDt = DateTime.Now,
                Item = model.Preparer.PINs.PTIN,
                ItemElementName = eFiles._940.ItemChoiceType5.PTIN,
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
                    StateAbbreviationCd =
                        (StateType)Enum.Parse(typeof(StateType), model.Preparer.Address.State),
                    ZIPCd = model.Preparer.Address.Zip
                },
                Item3 = model.Preparer.Phone,
                Item3ElementName = Item3ChoiceType.PhoneNum,
                EmailAddressTxt = model.Preparer.Email,
                Item1 = model.Preparer.EIN
            };
        }

        /// <summary>
        /// This is null when third-party discussion isn't permitted. Otherwise the designee's phone
        /// is sent as the chosen phone element.
        /// </summary>
        private static object MapDiscussWithThirdParty(IRS940eFileModel model)
        {
            if (!model.BankInfo.PermitThirdPartyDiscuss)
                return null;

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
        /// Every category except Paid signs with the reporting agent's 94x PIN. Paid signs as an
        /// online filer, using the company's IRS-authorized contact and the current local date.
        /// </summary>
        private static object MapPinGroup(IRS940eFileModel model)
        {
            if (model.efilerCategory != EfilerCategory.Paid)
            {
                return new ReturnHeaderTypeReportingAgentPINGrp
                {
                    JuratDisclosureCd = ReturnHeaderTypeReportingAgentPINGrpJuratDisclosureCd.REPORTINGAGENTPIN,
                    PIN = model.Preparer.PINs._94xPIN,
                    RAPINEnteredByCd = ReturnHeaderTypeReportingAgentPINGrpRAPINEnteredByCd.REPORTINGAGENT
                };
            }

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
    }
}
