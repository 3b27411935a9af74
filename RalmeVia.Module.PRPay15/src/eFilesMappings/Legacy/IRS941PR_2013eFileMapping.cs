/*
 * Configures AutoMapper maps that turn an IRS941eFileModel into the nested objects of a 941PR
 * electronic return: a US address, the business and return headers, the 941PR form body, and a
 * ReturnData wrapper that holds them. Config registers the maps on the static Mapper and must run
 * before any of these types are mapped. Nested parts are filled through PartResolver, and optional
 * sections come from private helpers that return null when a section is left out. After mapping,
 * the wrapper counts the documents it contains.
 */
using System;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay15.eFiles.Legacy._941;
using RalmeVia.Module.PRPay15.Models;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay15.eFilesMappings.Legacy
{

    public class IRS941PR_2013eFileMapping
    {
        /// <summary>
        /// Builds the quarter's last day as yyyy-MM-dd by taking the quarter's final month (quarter
        /// × 3) and using 31 days for March and December and 30 for June and September. For
        /// example, year 2013 and quarter 2 give "2013-06-30", and quarter 4 gives "2013-12-31".
        /// </summary>
        static string GetQuarterEndDate(int year, int quarter)
        {
            var month = quarter *3;
            var day = (month == 3 || month==12) ? 31 : 30;
            return $"{year}-{month:D2}-{day}";
        }

        /// <summary>
        /// Each CreateMap call registers one source-to-target map on the static Mapper, and the
        /// member options run only when a model is mapped. Where a MapFrom lambda calls one of the
        /// helpers below, that helper runs once per mapping.
        /// </summary>
        public static void Config()
        {
            // The address comes from the company's IRS address, not the mailing address. Street
            // and city go through extension helpers that format them for e-file before they are
            // assigned.
            Mapper.CreateMap<IRS941eFileModel, USAddressType>()
                .ForMember(t => t.AddressLine, o => o.MapFrom(s=> s.CompanyInformation.IRSAddress.Street.ToEfileStreetAddressLine()))
                .ForMember(t => t.City, o => o.MapFrom(s => s.CompanyInformation.IRSAddress.City.ReplaceSpecialCharacters()))
                .ForMember(t => t.State, o => o.MapFrom(s => s.CompanyInformation.IRSAddress.State))
                .ForMember(t => t.ZIPCode, o => o.MapFrom(s => s.CompanyInformation.IRSAddress.Zip));

            // Item holds the uppercased name control, and ItemElementName tells the XML serializer
            // which choice element Item stands for. Item1, the address, comes from the
            // USAddressType map above through PartResolver.
            Mapper.CreateMap<IRS941eFileModel, ReturnHeader94xTypeBusiness>()
                .ForMember(t => t.EIN, o => o.MapFrom(s => s.CompanyInformation.EIN))
                .ForMember(t => t.BusinessName1, o => o.MapFrom(s => s.CompanyInformation.CompanyName.ToEfileBusinessNameType()))
                .ForMember(t => t.Item, o => o.MapFrom(s => s.CompanyInformation.ControlName.ToUpper()))
                .ForMember(t => t.ItemElementName, o => o.UseValue(ItemChoiceType.BusinessNameControl))
                .ForMember(t => t.Item1, o => o.ResolveUsing<PartResolver<USAddressType>>());

            // Each mapping gets a fresh documentId. The first 14 characters of a GUID string are
            // eight hex digits, a dash, four hex digits and a dash, so dropping the dashes leaves
            // 12 hex characters. Preparer, third-party and signer sections are null when their
            // helpers leave them out.
            Mapper.CreateMap<IRS941eFileModel, ReturnHeader94x>()
                .ForMember(t => t.documentId, o => o.MapFrom(s => Guid.NewGuid().ToString().Substring(0, 14).Replace("-", string.Empty)))
                .ForMember(t => t.TaxPeriodEndDate, o => o.MapFrom(s => GetQuarterEndDate(s.IRS941.Year, s.IRS941.Quarter)))
                .ForMember(t => t.SoftwareId, o => o.UseValue("11000320"))
                .ForMember(t => t.ReturnType, o => o.UseValue(ReturnHeader94xTypeReturnType.Item941PR))
                .ForMember(t => t.Business, o => o.ResolveUsing<PartResolver<ReturnHeader94xTypeBusiness>>())
                .ForMember(t => t.Preparer, o => o.MapFrom(s => MapPreparer(s)))
                .ForMember(t => t.ThirdPartyAuthorization, o => o.MapFrom(s => MapDiscussWithThirdParty(s)))
                .ForMember(t => t.ReturnSigner, o => o.MapFrom(s => MapSigner(s)));

            // Item, Item1 and Item2 are choice members filled by helpers that return different
            // types. The Specified flags are set to true so the amounts are written even when they
            // are zero. SeasonalEmployer is always X, but it appears only when IsSeasonal sets
            // SeasonalEmployerSpecified.
            Mapper.CreateMap<IRS941eFileModel, IRS941PR>()
                .ForMember(t => t.documentId, o => o.MapFrom(s => Guid.NewGuid().ToString().Substring(0, 14).Replace("-", string.Empty)))
                .ForMember(t => t.NumberOfEmployees, o => o.MapFrom(s => s.IRS941.Part1.NumberOfEmployeesInThePaidPeriod))
                .ForMember(t => t.Item, o => o.MapFrom(s => MapSocialSecurity(s)))
                .ForMember(t => t.Item1, o => o.MapFrom(s => MapBalnaceDueOrOverpayment(s)))
                .ForMember(t => t.Item2, o => o.MapFrom(s => MapTypeOfDepositor(s)))
                .ForMember(t => t.Item2ElementName, o => o.MapFrom(s => MapTypeOfDepositorName(s)))
                .ForMember(t => t.SeasonalEmployer, o => o.UseValue(CheckboxType.X))
                .ForMember(t => t.SeasonalEmployerSpecified, o => o.MapFrom(s => s.IRS941.CompanyInformation.QuarterIRSDepartment.IsSeasonal))
                .ForMember(t => t.TaxOnUnreportedTips3121q, o => o.MapFrom(s => s.IRS941.Part1.TaxDueOnUnreportedTips))
                .ForMember(t => t.TaxOnUnreportedTips3121qSpecified, o => o.UseValue(true))
                .ForMember(t => t.TotalTaxesBeforeAdjustmentsAmt, o => o.MapFrom(s => s.IRS941.Part1.TotalTaxesBeforeAdjustments))
                .ForMember(t => t.TotalTaxesBeforeAdjustmentsAmtSpecified, o => o.UseValue(true))
                .ForMember(t => t.FractionsOfCentsAdjustment, o => o.MapFrom(s => s.IRS941.Part1.AdjusmentForFractionsOfCents))
                .ForMember(t => t.FractionsOfCentsAdjustmentSpecified, o => o.UseValue(true))
                .ForMember(t => t.SickPayAdjustment, o => o.MapFrom(s => s.IRS941.Part1.AdjusmentForSickPay))
                .ForMember(t => t.SickPayAdjustmentSpecified, o => o.UseValue(true))
                .ForMember(t => t.TipsGroupTermLifeInsAdjAmount, o => o.MapFrom(s => s.IRS941.Part1.AdjusmentForTipsAndGroupTermLifeInsurance))
                .ForMember(t => t.TipsGroupTermLifeInsAdjAmountSpecified, o => o.UseValue(true))
                .ForMember(t => t.TotalTax, o => o.MapFrom(s => s.IRS941.Part1.TotalTaxesAfterAdjustments))
                .ForMember(t => t.TotalDepositsOverpaymentForQtr, o => o.MapFrom(s => s.IRS941.Part1.TotalDepositsForQuarterIncludingOverpaymentAppliedFromAPriorQuarter))
                .ForMember(t => t.FinalReturnGroup, o => o.MapFrom(s => MapBusinessClosed(s)));

            // Top-level document. The header and the form body are built through PartResolver from
            // the maps above, while Schedule B and payment come from helpers that may return null.
            Mapper.CreateMap<IRS941eFileModel, ReturnData>()
                .ForMember(t => t.ContentLocation, o => o.UseValue("ContentLocation"))
                .ForMember(t => t.ReturnHeader94x, o => o.ResolveUsing<PartResolver<ReturnHeader94x>>())
                .ForMember(t => t.IRS941PR, o => o.ResolveUsing<PartResolver<IRS941PR>>())
                .ForMember(t => t.IRS941PRScheduleB, o => o.MapFrom(s => MapScheduleB(s)))
                .ForMember(t => t.IRS94xPayment, o => o.MapFrom(s => MapPayment(s)))
                .AfterMap((m, r) =>
                {
                    // Two documents, the header and the 941PR form, are always present, and each
                    // optional section adds one. For example, with both Schedule B and a payment
                    // the count is 4, and with neither it is 2.
                    var count = 2;
                    if (r.IRS941PRScheduleB != null)
                        count++;
                    if (r.IRS94xPayment != null)
                        count++;
                    r.documentCount = count.ToString();
                });
        }

        /// <summary>
        /// The result fills the form's Item choice. The no-wages flag is checked first and gives a
        /// bare X checkbox even if amounts are set. If all four taxable bases are zero, null leaves
        /// the section out. Otherwise the group is filled with every amount marked specified.
        /// </summary>
        private static object MapSocialSecurity(IRS941eFileModel s)
        {
            if (s.IRS941.Part1.NoWagesTipsOrOtherPayments)
                return CheckboxType.X;
            if (s.IRS941.Part1.TaxableSocialSecurityWages == 0 && s.IRS941.Part1.TaxableSocialSecurityTips == 0 && s.IRS941.Part1.TaxableMedicareWagesTips == 0 && s.IRS941.Part1.TaxableAdditionalMedicareWagesTips == 0)
                return null;
            return new IRS941PRTypeSocialSecurityMedicareGroup
            {
                TaxableSocialSecurityWages = s.IRS941.Part1.TaxableSocialSecurityWages,
                TaxableSocialSecurityWagesSpecified = true,
                TaxOnSocialSecurityWages = s.IRS941.Part1.TaxableSocialSecurityWagesTotal, 
                TaxOnSocialSecurityWagesSpecified = true,
                TaxableSocialSecurityTips = s.IRS941.Part1.TaxableSocialSecurityTips, 
                TaxableSocialSecurityTipsSpecified = true,
                TaxOnSocialSecurityTips = s.IRS941.Part1.TaxableSocialSecurityTipsTotal, 
                TaxOnSocialSecurityTipsSpecified = true,
                TaxableMedicareWagesTips = s.IRS941.Part1.TaxableMedicareWagesTips, 
                TaxableMedicareWagesTipsSpecified = true,
                TaxOnMedicareWagesTips = s.IRS941.Part1.TaxableMedicareWagesTipsTotal,
                TaxOnMedicareWagesTipsSpecified = true,
                AddedMedWagesTips = s.IRS941.Part1.TaxableAdditionalMedicareWagesTips, 
                AddedMedWagesTipsSpecified = true,
                TaxOnAddedMedWagesTips = s.IRS941.Part1.TaxableAdditionalMedicareWagesTipsTotal,
                TaxOnAddedMedWagesTipsSpecified = true,
                TotalSocialSecurityMedTaxes = s.IRS941.Part1.TotalSocialSecurityAndMedicare
            };
        }

        /// <summary>
        /// Returns null unless preparer info is requested. The name is turned into the e-file
        /// person-name type, and the PTIN comes from the preparer's PINs.
        /// </summary>
        private static ReturnHeader94xTypePreparer MapPreparer(IRS941eFileModel model)
        {
            if (!model.Preparer.IncludePreparerInfo)
                return null;

            return new ReturnHeader94xTypePreparer
            {
                Name = model.Preparer.Name.ToEfilePersonNameType(),
                EmailAddress = model.Preparer.Email,
                PTIN = model.Preparer.PINs.PTIN,
                Phone = model.Preparer.Phone
            };
        }

        /// <summary>
        /// The authorization section exists only when third-party discussion is permitted, and it
        /// then always carries the X checkbox together with the designee's name, phone and PIN.
        /// </summary>
        private static object MapDiscussWithThirdParty(IRS941eFileModel model)
        {
            if (!model.BankInfo.PermitThirdPartyDiscuss)
                return null;

            return new ReturnHeader94xTypeThirdPartyAuthorization
            {
                AuthorizeThirdParty = CheckboxType.X,
                DesigneeName = model.BankInfo.ThirdPartyName.ToEfilePersonNameType(),
                DesigneePhone = model.BankInfo.ThirdPartyPhone,
                DPIN = model.BankInfo.ThirdPartyPIN
            };
        }



        /// <summary>
        /// Schedule B is produced only when the model has one and the depositor type is 1, which
        /// MapTypeOfDepositorName maps to semiweekly. Any other type drops it, and so does the
        /// document count.
        /// </summary>
        private static IRS941PRScheduleB MapScheduleB(IRS941eFileModel model)
        {
            if (model.IRS941.ScheduleB == null || model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId != 1)
                return null;
            return new IRS941PRScheduleB
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 14).Replace("-", string.Empty),
                MonthlyLiabilities = MapTaxLiability(model),
                TotalQuarterLiability = model.IRS941.ScheduleB.MonthTotal
            };
        }
        /// <summary>
        /// A payment amount of exactly zero leaves the payment document out. Any account type other
        /// than Checking is mapped to Savings.
        /// </summary>
        private static IRS94xPayment MapPayment(IRS941eFileModel model)
        {
            if (model.BankInfo.PaymentAmount == 0)
                return null;

            return new IRS94xPayment
            {
                documentId = Guid.NewGuid().ToString().Substring(0, 14).Replace("-", string.Empty),
                RoutingTransitNumber = model.BankInfo.RoutingNumber,
                BankAccountNumber = model.BankInfo.AccountNumber,
                AccountType = (model.BankInfo.AccountType == Data.Entities.BankAccountType.Checking ? BankAccountType.Checking : BankAccountType.Savings),
                PaymentAmount = model.BankInfo.PaymentAmount,
                TaxpayerDaytimePhone = model.BankInfo.TaxpayerDayTimePhone
            };
        }

        /// <summary>
        /// Turns Schedule B's month and day arrays into the 1-based numbering used by e-file. Only
        /// days of at least one cent are kept, so zero, negative and sub-cent amounts are skipped,
        /// and a month with no kept days is left out entirely. For example, Months[1].Amounts[14] =
        /// 250 gives liabilityMonth "2" with day "15" and value 250.
        /// </summary>
        private static IRS941ScheduleBTypeMonthlyLiabilities[] MapTaxLiability(IRS941eFileModel model)
        {
            var ret = new System.Collections.Generic.List<IRS941ScheduleBTypeMonthlyLiabilities>();
            for (var imonth = 0; imonth < model.IRS941.ScheduleB.Months.Length; imonth++)
            {
                var month = model.IRS941.ScheduleB.Months[imonth];
                var days = new System.Collections.Generic.List<DayDecimalType>();
                for (var iday = 0; iday < month.Amounts.Length; iday++)
                {
                    if (month.Amounts[iday] >= 0.01M)
                    {
                        days.Add(new DayDecimalType { liabilityDay = (iday+1).ToString(), Value = month.Amounts[iday] });
                    }
                }
                if (days.Count > 0)
                {
                    ret.Add(new IRS941ScheduleBTypeMonthlyLiabilities
                    {
                        TotalMonthLiability = month.Total, DailyLiability = days.ToArray(),
                        liabilityMonth = (imonth+1).ToString()
                    });
                }

            }
            return ret.ToArray();
        }

        /// <summary>
        /// Names the element that MapTypeOfDepositor's result stands for, so the two must stay in
        /// step: 1 is semiweekly, 2 is the monthly group and 3 is under 2500. Any other id returns
        /// null.
        /// </summary>
        private static object MapTypeOfDepositorName(IRS941eFileModel model)
        {
            switch (model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId)
            {
                case 1:
                    return Item2ChoiceType.SemiweeklyScheduleDepositor;
                case 2:
                    return Item2ChoiceType.MonthlyDepositorGroup;
                case 3:
                    return Item2ChoiceType.LessThan2500;
            }
            return null;
        }

        /// <summary>
        /// Returns null unless this is a final return. When it is, FinalDepositDate must have a
        /// value, because reading Value on an empty nullable throws InvalidOperationException.
        /// </summary>
        private static IRS941PRTypeFinalReturnGroup MapBusinessClosed(IRS941eFileModel model)
        {
            if (!model.IRS941.CompanyInformation.QuarterIRSDepartment.IsFinalReturn)
                return null;
            return new IRS941PRTypeFinalReturnGroup
            {
                DateFinalWagesPaid = model.IRS941.CompanyInformation.QuarterIRSDepartment.FinalDepositDate.Value,
                FinalReturn = CheckboxType.X
            };
        }

        /// <summary>
        /// Types 1 and 3 need only the checkbox. Every other id, type 2 among them, gets the
        /// monthly group with the three month liabilities and the quarter total from Part 1.
        /// </summary>
        private static object MapTypeOfDepositor(IRS941eFileModel model)
        {
            switch(model.IRS941.CompanyInformation.QuarterIRSDepartment.TypeOfDepositorId)
            {
                case 1: return CheckboxType.X;
                case 3: return CheckboxType.X;
                default:
                    return new IRS941PRTypeMonthlyDepositorGroup
                    {
                        MonthlyScheduleDepositor = CheckboxType.X,
                        Month1Liability = model.IRS941.Part1.FirstMonthLiability,
                        Month1LiabilitySpecified = true,
                        Month2Liability = model.IRS941.Part1.SecondMonthLiability,
                        Month2LiabilitySpecified = true,
                        Month3Liability = model.IRS941.Part1.ThirdMonthLiability,
                        Month3LiabilitySpecified = true,
                        TotalQuarterLiability = model.IRS941.Part1.TotalLiability,
                        TotalQuarterLiabilitySpecified = true
                    };
            }
        }

        /// <summary>
        /// A positive balance due is returned as a bare amount. Otherwise the overpayment group is
        /// returned even when the overpayment is zero. Only the exact string "Reimburse" picks
        /// Reimbursed, and any other value, null included, picks NextReturn.
        /// </summary>
        private static object MapBalnaceDueOrOverpayment(IRS941eFileModel model)
        {
            if (model.IRS941.Part1.BalanceDue > 0)
                return model.IRS941.Part1.BalanceDue;
            return new IRS941PRTypeOverpayment
            {
                Amount = model.IRS941.Part1.Overpayment,
                Item = CheckboxType.X,
                ItemElementName = (model.IRS941.Part1.ApplyToNextReturnOrReimburse == "Reimburse")?ItemChoiceType1.Reimbursed: ItemChoiceType1.NextReturn
            };
        }

        /// <summary>
        /// A signer is produced only for the individual, for-profit or paid-preparer e-filer
        /// category. The PIN serves as the signature, and DateSigned is the local time when mapping
        /// runs.
        /// </summary>
        private static ReturnHeader94xTypeReturnSigner MapSigner(IRS941eFileModel model)
        {
            if (model.efilerCategory != eFilerCategory.INDIVIDUAL_FORPROFIT_OR_PAID_PREPARER)
                return null;
            return new ReturnHeader94xTypeReturnSigner
            {
                Name = model.CompanyInformation.IRSAuthorized.ContactName.ToEfilePersonNameType(),
                Title = model.CompanyInformation.IRSAuthorized.Title,
                Phone = model.CompanyInformation.Phone,
                Signature = model.CompanyInformation.IRSAuthorized.PIN,
                DateSigned = DateTime.Now
            };
        }

 
    }
}
