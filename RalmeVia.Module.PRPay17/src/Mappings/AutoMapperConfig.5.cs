/*
 * Registers AutoMapper type maps on the static Mapper that convert between the Company entity,
 * filing entities, web view models and tablet models. Each public method only adds maps for one
 * group of screens or clients and maps no data itself. It has to run before any Mapper.Map call
 * for its type pairs, because the maps live in shared static configuration. Several methods
 * register the same source and destination pair with different member rules, so a change to such a
 * pair may need to be repeated in every method that registers it.
 */
using System;
using AutoMapper;
using Newtonsoft.Json;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Config;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.eFiling;
using RalmeVia.Module.PRPay17.Mappings.Resolvers;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Helpers;
using Entities = RalmeVia.Module.PRPay17.Data.Entities;
using Models = RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.Mappings
{
    /// <summary>
    /// Has no state of its own; every method writes into the process-wide Mapper configuration, so
    /// calling one changes mapping behavior for all later callers.
    /// </summary>
    public static class AutoMapperConfig
    {
        public static void CreateMapsForChaufferInformationTablet()
        {
            // Report flags are set to the constant false rather than copied, so each mapped
            // ChauffeursCompanyInformation starts as a fresh, unsubmitted, ungrouped report. EN is
            // ignored and stays at its default.
            Mapper.CreateMap<Data.Entities.Company, ChauffeursCompanyInformation>()
                .ForMember(c => c.GroupedReport, a => a.MapFrom(s => false))
                .ForMember(s => s.CompanyInformationContact, a => a.ResolveUsing<ChauffeursCompanyInformationContactResolver>())
                .ForMember(c => c.Name, a => a.MapFrom(s => s.Name))
                .ForMember(c => c.Id, a => a.MapFrom(s => s.Id))
                .ForMember(c => c.IncompleteReport, a => a.MapFrom(s => false))
                .ForMember(c => c.Submitted, a => a.MapFrom(s => false))
                .ForMember(c => c.IsThirtyHourCompany, a => a.MapFrom(s => false))
                .ForMember(c => c.PostalAddress, a => a.ResolveUsing<CompanyInformationPostalAddressResolver>())
                .ForMember(c => c.IncompleteQuarterInfo, a => a.ResolveUsing<ChauffeursCompanyInformationQuarterChauffeurInsuranceResolver>())
                .ForMember(c => c.EN, a => a.Ignore())
                .ForMember(c => c.TelephoneNumber, a => a.ResolveUsing<ChauffeursCompanyInformationContactResolver>());
        }

        public static void CreateMapsForIRS941ScheduleBTablet()
        {
            Mapper.CreateMap<IRS941ScheduleBTablet, IRS941ScheduleB>();
        }

        public static void CreateMapsForIRS941Tablet()
        {
            // Every address and contact string is passed through a null-or-empty check, so the
            // tablet model gets "" instead of null for each blank company field.
            Mapper.CreateMap<IRS941, IRS941Tablet>()
                  .ForMember(x => x.Submitted, r => r.MapFrom(s => s.Submitted.ToString()))
                  .ForMember(x => x.CTL, r => r.MapFrom(s => String.IsNullOrEmpty(s.CompanyInformation.CTL) ? "" : s.CompanyInformation.CTL))
                  .ForMember(x => x.Address, r => r.MapFrom(s => String.IsNullOrEmpty(s.CompanyInformation.RSAddress) ? "" : s.CompanyInformation.RSAddress))
                  .ForMember(x => x.City, r => r.MapFrom(s => String.IsNullOrEmpty(s.CompanyInformation.RSAddressCity) ? "" : s.CompanyInformation.RSAddressCity))
                  .ForMember(x => x.State, r => r.MapFrom(s => String.IsNullOrEmpty(s.CompanyInformation.RSAddressState) ? "" : s.CompanyInformation.RSAddressState))
                  .ForMember(x => x.Zipcode, r => r.MapFrom(s => String.IsNullOrEmpty(s.CompanyInformation.RSAddressZipCode) ? "" : s.CompanyInformation.RSAddressZipCode))
                  .ForMember(x => x.EmailAddress, r => r.MapFrom(s => String.IsNullOrEmpty(s.CompanyInformation.ContactInfoEmailAddress) ? "" : s.CompanyInformation.ContactInfoEmailAddress))
                  .ForMember(x => x.EFileQueuedDate, r => r.MapFrom(s => s.EFileQueuedDate.ToString()))
                  .ForMember(x => x.SubmittedStatus, r => r.MapFrom(s => s.SubmittedStatus.HasValue ? s.SubmittedStatus.Value.ToString(Config.SpanishCulture) : null));
        }

        public static void CreateMapsForIRS941()
        {
            // EIN is filled from EIN9 and Email from EmailAddress, since convention alone would
            // not pair these differently named members.
            Mapper.CreateMap<IRS941CompanyInfoU, IRS941CompanyInfo>()
                  .ForMember(c => c.EIN, r => r.MapFrom(s => s.EIN9))
                  .ForMember(c => c.Email, r => r.MapFrom(s => s.EmailAddress));

            Mapper.CreateMap<PR499R2Allocation, IRS941Part1>()
                  .ForMember(c => c.CTLNumber, r => r.MapFrom(s => s.PRCompanyInfo.CTL))
                  .ForMember(c => c.PRTWStateWithheldLine2, r => r.MapFrom(s => s.Holding));

            // EFileEarlyDate is recomputed from Quarter and Year in both directions and never
            // copied, so the two sides stay consistent with DatesUtil even if a stored value is
            // out of date.
            Mapper.CreateMap<IRS941Model, IRS941>()
                  .ForMember(x => x.EFileEarlyDate, r => r.MapFrom(s => DatesUtil.EFileEarlyDate(s.Quarter, s.Year)));
            Mapper.CreateMap<IRS941, IRS941Model>()
                  .ForMember(x => x.EFileEarlyDate, r => r.MapFrom(s => DatesUtil.EFileEarlyDate(s.Quarter, s.Year)));

            // Id and Months are skipped so that mapping a model onto an existing entity keeps the
            // entity's key and its month collection.
            Mapper.CreateMap<IRS941ScheduleBModel, IRS941ScheduleB>()
                  .ForMember(x => x.Id, r => r.Ignore())
                  .ForMember(x => x.Months, r => r.Ignore());
            // Month1 reads Months[0], so the entity needs at least one month; with an empty or
            // null list the index lookup fails during mapping.
            Mapper.CreateMap<IRS941ScheduleB, IRS941ScheduleBModel>()
                  .ForMember(x => x.Months, r => r.Ignore())
                  .ForMember(x => x.Month1, r => r.MapFrom(s => s.Months[0].Number));
        }

        public static void CreateMapsForIRS941PRNWeb()
        {
            Mapper.CreateMap<IRS941, IRS941Model>()
                  .ForMember(x => x.CompanyInformation,
                             r => r.MapFrom(s => s.CompanyInformation))                  
                  .ForMember(x => x.Part1,
                             r => r.MapFrom(s => s.Part1))
                  .ForMember(x => x.ScheduleB,
                             r => r.MapFrom(s => s.ScheduleB))
                  .ForMember(x => x.Year, r => r.MapFrom(s => s.Year))
                  .ForMember(x => x.Submitted, r => r.MapFrom(s => s.Submitted))
                  .ForMember(x => x.EFileStatus, r => r.MapFrom(s => s.EFileStatus.ToString()));
            // Null or empty strings become Never_Queued; any other text goes to Enum.Parse, which
            // is case-sensitive and throws for a name the enum lacks. For example "Never_Queued"
            // parses back to EFileStatusType.Never_Queued.
            Mapper.CreateMap<string, EFileStatusType>()
                  .ConvertUsing(s => !String.IsNullOrEmpty(s) ? (EFileStatusType)Enum.Parse(typeof(EFileStatusType), s) : EFileStatusType.Never_Queued);
            Mapper.CreateMap<IRS941Model, IRS941>()
                  .ForMember(x => x.EFileQueuedDate, r => r.MapFrom(s => DateTime.Now) )
                  .ForMember(x => x.SubmittedStatus, r => r.MapFrom(s => s.SubmittedStatus));
            Mapper.CreateMap<IRS941ScheduleB, IRS941ScheduleBModel>();
        }

        public static void CreateMapsForIRS941Web()
        {
            // EN and FiscalYearEnd are ignored, so they keep the destination's values. The
            // address, IRS department and contact are filled by resolvers rather than by matching
            // member names.
            Mapper.CreateMap<Data.Entities.Company, IRS941CompanyInfo>()
                .ForMember(c => c.Name, a => a.MapFrom(s => s.Name))
                .ForMember(c => c.PostalAddress, a => a.ResolveUsing<IRS941CompanyInformationPostalAddressResolver>())
                .ForMember(c => c.EN, a => a.Ignore())
                .ForMember(c => c.IRSDepartment, a => a.ResolveUsing<IRS941CompanyInformationQuarterIRSDeparmentResolver>())
                .ForMember(x => x.FiscalYearEnd, x => x.Ignore())
                .ForMember(c => c.Contact, a => a.ResolveUsing<IRS941CompanyInformationContactResolver>());
        }

        public static void Create499R5Maps()
        {
            // TelephoneNumber and GroupedReport are ignored because they are left out of this copy
            // between the two entity types.
            Mapper.CreateMap<Data.Entities.IRS941CompanyInfo, Data.Entities.CompanyInformation>()
                .ForMember(c => c.TelephoneNumber, a => a.Ignore())
                .ForMember(c => c.GroupedReport, a => a.Ignore());
        }

        public static void CreateMapsForUI()
        {
            // Company and EIN come from the nested CompanyInformation. Contributions reads
            // Months[0].Number, so the source needs at least one month.
            Mapper.CreateMap<UnemploymentAndDisability, UnemploymentAndDisabilityViewModel>()
                .ForMember(c => c.Company, a => a.MapFrom(s => s.CompanyInformation.CompanyName))
                .ForMember(c => c.EIN, a => a.MapFrom(s => s.CompanyInformation.EIN))
                .ForMember(c => c.Contributions, a => a.MapFrom(s => s.Months[0].Number));
            // QueuedDate is stamped with the current local time whenever a view model is mapped
            // back to the entity.
            Mapper.CreateMap<UnemploymentAndDisabilityViewModel, UnemploymentAndDisability>()
                .ForMember(c => c.QueuedDate, a => a.MapFrom(s => DateTime.Now))
                .AfterMap((m, c) =>
                {
                    // AfterMap runs after all members have been copied, so Quarter and Year
                    // already hold the mapped values. Quarter 3 gives "09/30/" followed by the
                    // Year's default text form. A quarter outside 1–4 matches no case and leaves
                    // QuarterEnd as mapped.
                    switch (c.Quarter)
                    {
                        case 1:
                            c.QuarterEnd = "03/31/" + c.Year;
                            break;
                        case 2:
                            c.QuarterEnd = "06/30/" + c.Year;
                            break;
                        case 3:
                            c.QuarterEnd = "09/30/" + c.Year;
                            break;
                        case 4:
                            c.QuarterEnd = "12/31/" + c.Year;
                            break;
                    }
                });
            // Only Company and EIN need explicit rules here; other members of the view model are
            // matched by name.
            Mapper.CreateMap<CFSEModel, UnemploymentAndDisabilityViewModel>()
                .ForMember(c => c.Company, a => a.MapFrom(s => s.CompanyInformation.CompanyName))
                .ForMember(c => c.EIN, a => a.MapFrom(s => s.CompanyInformation.EIN));
        }

        public static void CreateMapsCFSEForUI()
        {
            // Both payroll members are copied unchanged under the same names.
            Mapper.CreateMap<PayrollSubjectToAssessment, CfseViewModel>()
                .ForMember(c => c.PreliminaryPayroll, a => a.MapFrom(s => s.PreliminaryPayroll))
                .ForMember(c => c.FinalPayroll, a => a.MapFrom(s => s.FinalPayroll));
        }

        public static void CreateMapsUnemploymentForUI()
        {
            // This map also sets QueuedDate to the current local time on the view model.
            Mapper.CreateMap<UnemploymentAndDisability, UnemploymentAndDisabilityViewModel>()
                .ForMember(c => c.Company, a => a.MapFrom(s => s.CompanyInformation.CompanyName))
                .ForMember(c => c.EIN, a => a.MapFrom(s => s.CompanyInformation.EIN))
                .ForMember(c => c.Contributions, a => a.MapFrom(s => s.Months[0].Number))
                .ForMember(c => c.QueuedDate, a => a.MapFrom(s => DateTime.Now));

        }

        public static void CreateIRS943MapsForTablet()
        {
            // Id and the report flags are ignored so that the new IRS941CompanyInfo does not take
            // the company's key or status values. IndustrialCodeId comes from the department
            // resolver instead of the Company property.
            Mapper.CreateMap<Data.Entities.Company, Data.Entities.IRS941CompanyInfo>()
                .ForMember(c => c.Name, a => a.MapFrom(s => s.Name))
                .ForMember(c => c.Id, a => a.Ignore())
                .ForMember(c => c.IncompleteReport, a => a.Ignore())
                .ForMember(c => c.Submitted, a => a.Ignore())
                .ForMember(c => c.IsThirtyHourCompany, a => a.Ignore())
                .ForMember(c => c.PostalAddress, a => a.ResolveUsing<IRS941CompanyInformationPostalAddressResolver>())
                .ForMember(c => c.IndustrialCodeId, a => a.ResolveUsing<IRS941CompanyInformationQuarterIRSDeparmentResolver>())
                .ForMember(c => c.TelephoneNumber, a => a.ResolveUsing<IRS941CompanyInformationContactResolver>());

            // EFileQueuedDate is set to the local time at which the model is mapped.
            Mapper.CreateMap<Hacienda499R1BModel, Data.Entities.Hacienda499R1B>()
                .ForMember(x => x.EFileQueuedDate, r => r.MapFrom(s => DateTime.Now));

            // EN is the text of the company's IndustrialCodeId. IndustrialCodeId itself is filled
            // by the treasury-department resolver, and Mailing is left untouched.
            Mapper.CreateMap<Data.Entities.Company, Data.Entities.Hacienda499R1BCompanyInfo>()
                .ForMember(c => c.Name, a => a.MapFrom(s => s.Name))

                .ForMember(c => c.TelephoneNumber, a => a.ResolveUsing<Hacienda499R1BCompanyInformationContactResolver>())

                .ForMember(c => c.IndustrialCodeId, a => a.ResolveUsing<Hacienda499R1BCompanyInfoQuarterPRTreasuryDepartmentResolver>())

                .ForMember(c => c.EN, a => a.MapFrom(s => s.IndustrialCodeId.ToString()))
                .ForMember(c => c.Mailing, a => a.Ignore());

            Mapper.CreateMap<Data.Entities.Company, Data.Entities.Hacienda499R1BCompanyInfo>()
                .ForMember(c => c.Name, a => a.MapFrom(s => s.Name))

                .ForMember(c => c.TelephoneNumber, a => a.ResolveUsing<Hacienda499R1BCompanyInformationContactResolver>())

                .ForMember(c => c.IndustrialCodeId, a => a.ResolveUsing<Hacienda499R1BCompanyInfoQuarterPRTreasuryDepartmentResolver>())

                .ForMember(c => c.EN, a => a.MapFrom(s => s.IndustrialCodeId.ToString()))
                .ForMember(c => c.Mailing, a => a.Ignore());

            // IsIndefiniteDate is always false on the IRS part built from a Hacienda part.
            Mapper.CreateMap<Data.Entities.Hacienda499R1BPart1_2, Data.Entities.IRS941Part1_2>()
                  .ForMember(x => x.IsIndefiniteDate, r => r.MapFrom(s => false));

            // UseValue(false) writes the same constant on every mapping, whatever the source
            // holds.
            Mapper.CreateMap<Hacienda499R1BPart3, IRS941Part3>()
                  .ForMember(x => x.IsElligibleForEITC, r => r.UseValue(false));

            Mapper.CreateMap<Data.Entities.Company, Data.Entities.IRS943CompanyInfo>()
                .ForMember(c => c.Name, a => a.MapFrom(s => s.Name));
            Mapper.CreateMap<Data.Entities.Company, IRS943CompanyInfoModel>()
                .ForMember(c => c.Name, a => a.MapFrom(s => s.Name));
            Mapper.CreateMap<Data.Entities.Company, IRS941CompanyInfoU>()
                .ForMember(c => c.Name, a => a.MapFrom(s => s.Name));
            Mapper.CreateMap<Data.Entities.Company, Data.Entities.CompanyInformation>()
                .ForMember(c => c.Name, a => a.MapFrom(s => s.Name));

            // Dates are written as "yyyy-MM-dd" text (a value in March, day 5, ends in "-03-05"),
            // and a missing date stays null.
            Mapper.CreateMap<Data.Entities.IRS943CompanyInfo, IRS943CompanyInfoModel>()
                .ForMember(x => x.FinalDateYouPaidWages, m => m.MapFrom(s => s.FinalDateYouPaidWages.HasValue ? s.FinalDateYouPaidWages.Value.ToString("yyyy-MM-dd") : null));
            // Blank or whitespace text becomes a null date. Any other text must match "yyyy-MM-dd"
            // exactly under Config.EnglishCulture, or ParseExact throws a FormatException, so this
            // reverses the format written above.
            Mapper.CreateMap<IRS943CompanyInfoModel, Data.Entities.IRS943CompanyInfo>()
                .ForMember(x => x.FinalDateYouPaidWages, m => m.MapFrom(s => String.IsNullOrWhiteSpace(s.FinalDateYouPaidWages) ? (DateTime?)null : DateTime.ParseExact(s.FinalDateYouPaidWages, "yyyy-MM-dd", Config.EnglishCulture)));
        }

        public static void CreateMapsUnemploymentAndDisabilityForTablet()
        {
            // Members are matched by name only.
            Mapper.CreateMap<UnemploymentAndDisability, UnemploymentAndDisabilityTablet>();

            // physicalAddress copies PostalAddress directly, while postalAddress goes through the
            // resolver, so the two can differ. identificationSuggested is always "None", and each
            // of the two quarter lists has its own resolver.
            Mapper.CreateMap<Company, chauffeursCompanyInfoQuarterUnempAndDisab>()
                .ForMember(c => c.name, a => a.MapFrom(s => s.Name))
                .ForMember(c => c.id, a => a.MapFrom(s => s.Id))
                .ForMember(c => c.ein, a => a.MapFrom(s => s.EIN))
                .ForMember(c => c.physicalAddress, a => a.MapFrom(s => s.PostalAddress))
                .ForMember(c => c.incompleteReport, a => a.MapFrom(s => false))
                .ForMember(c => c.groupedReport, a => a.MapFrom(s => false))
                .ForMember(c => c.identificationSuggested, a => a.MapFrom(s => "None"))
                .ForMember(c => c.telephoneNumber, a => a.ResolveUsing<UnemploymentAndDisabCompanyInformationContactResolver>())
                .ForMember(c => c.postalAddress, a => a.ResolveUsing<CompanyInformationPostalAddressResolver>())
                .ForMember(c => c.IncompleteQuarterInfo, a => a.ResolveUsing<UnemploymentAndDisabCompanyInformationQuarterRegularResolver>())
                .ForMember(c => c.IncompleteQuarterInfoAgriculture, a => a.ResolveUsing<UnemploymentAndDisabCompanyInformationQuarterAgricultureResolver>());

            // companyType is marked ignored here, so it is neither mapped nor reported as an
            // unmapped member.
            Mapper.CreateMap<Company, chauffeursCompanyInfoQuarterUnempAndDisab>()
                .ForMember(c => c.name, a => a.MapFrom(s => s.Name))
                .ForMember(c => c.id, a => a.MapFrom(s => s.Id))
                .ForMember(c => c.ein, a => a.MapFrom(s => s.EIN))
                .ForMember(c => c.physicalAddress, a => a.MapFrom(s => s.PostalAddress))
                .ForMember(c => c.incompleteReport, a => a.MapFrom(s => false))
                .ForMember(c => c.groupedReport, a => a.MapFrom(s => false))
                .ForMember(c => c.identificationSuggested, a => a.MapFrom(s => "None"))
                .ForMember(c => c.companyType, a => a.Ignore())
                .ForMember(c => c.telephoneNumber, a => a.ResolveUsing<UnemploymentAndDisabCompanyInformationContactResolver>())
                .ForMember(c => c.postalAddress, a => a.ResolveUsing<CompanyInformationPostalAddressResolver>())
                .ForMember(c => c.IncompleteQuarterInfo, a => a.ResolveUsing<UnemploymentAndDisabCompanyInformationQuarterRegularResolver>())
                .ForMember(c => c.IncompleteQuarterInfoAgriculture, a => a.ResolveUsing<UnemploymentAndDisabCompanyInformationQuarterAgricultureResolver>());
        }

        public static void CreateMapsForChauffeurInformationTablet()
        {
        }

        public static void CreateMapsForIRS941ScheduleB()
        {
            Mapper.CreateMap<IRS941ScheduleBTablet, IRS941ScheduleB>();
        }
    }
}
