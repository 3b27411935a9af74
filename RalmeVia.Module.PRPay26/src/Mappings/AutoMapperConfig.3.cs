/*
 * Registers AutoMapper type maps on the static Mapper. The maps turn company entities and stored
 * filings into the view models for the I480, IRS 941 and Hacienda 499R forms, and turn some of
 * those models back into entities. Each method only adds configuration to the shared, process-wide
 * mapper; nothing is mapped here. Callers must run the methods that cover a type pair before any
 * Mapper.Map call that needs it, including maps that are used only for nested members. Address,
 * contact and agency fields come from resolver classes, while several yes/no flags are forced to
 * constants.
 */
using System;
using AutoMapper;
using BrataLorServer.Models.V1.Enums;
using RalmeVia.Module.PRPay26.Data.Entities;
using RalmeVia.Module.PRPay26.Mappings.Resolvers;
using RalmeVia.Module.PRPay26.Models.IRS94X;
using RalmeVia.Module.PRPay26.Models.IRS94X.IRS941;
using RalmeVia.Module.PRPay26.Models.Hacienda499R;
using RalmeVia.Utils.Helpers;
using RalmeVia.Module.PRPay26.Models.I480;
using Company = RalmeVia.Module.PRPay26.Data.Entities.Company;
using RalmeVia.Module.PRPay26.Data.Enums;

namespace RalmeVia.Module.PRPay26.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// Flattens an intermediate informative record into the I480 model by reading its lines
        /// from the wrapped Informative object.
        /// </summary>
        public static void CreateI480Mappings()
        {
            Mapper.CreateMap<IntermediateInformativeModel, I480.IntermediateInformativeModel>()
                .ForMember(o => o.Line1, s => s.MapFrom(c => ((I480_7GViewModel)c.Informative).Line1))
                .ForMember(o => o.Line2, s => s.MapFrom(c => ((I480_7GViewModel)c.Informative).Line2))
                .ForMember(o => o.Line3, s => s.MapFrom(c => ((I480_7GViewModel)c.Informative).Line3))
                .ForMember(o => o.Line4, s => s.MapFrom(c => ((I480_7GViewModel)c.Informative).AmountPaid.Line4))
                .ForMember(o => o.Line5, s => s.MapFrom(c => ((I480_7GViewModel)c.Informative).AmountPaid.Line5))
                .ForMember(o => o.Line6, s => s.MapFrom(c => ((I480_7GViewModel)c.Informative).AmountPaid.Line6))
                .ForMember(o => o.Line7, s => s.MapFrom(c => ((I480_7GViewModel)c.Informative).Line7))
                .ForMember(o => o.Line8, s => s.MapFrom(c => ((I480_7GViewModel)c.Informative).Line8));
        }

        /// <summary>
        /// Builds two similar company maps that share the same address, nature-of-business and
        /// contact resolvers.
        /// </summary>
        public static void CreateI480CompanyMappings()
        {
            // The service-provider, foreign, closed and seasonal flags are set to false whatever
            // the company entity holds.
            Mapper.CreateMap<Company, I480.Company>()
                .ForMember(o => o.Name, s => s.MapFrom(c => c.Name))
                .ForMember(o => o.ServiceProvider, s => s.MapFrom(c => false))
                .ForMember(o => o.IsForeignCompany, s => s.MapFrom(c => false))
                .ForMember(o => o.IsBussinessClosed, s => s.MapFrom(c => false))
                .ForMember(o => o.PostalAddress, s => s.ResolveUsing<CompanyInformationPostalAddressResolver>())
                .ForMember(o => o.NatureOfBusiness, s => s.ResolveUsing<ChauffeursCompanyInformationQuarterChauffeurInsuranceResolver>())
                .ForMember(o => o.IsSeasonalBusiness, s => s.MapFrom(c => false))
                .ForMember(o => o.Contact, s => s.ResolveUsing<ChauffeursCompanyInformationContactResolver>());

            // AliasName receives the company Id, converted to the destination member type.
            // IsSeasonalBusiness is ignored here, unlike the map above, so it keeps whatever value
            // the destination already had.
            Mapper.CreateMap<Company, I480.CompanyInformation>()
                .ForMember(o => o.Name, s => s.MapFrom(c => c.Name))
                .ForMember(o => o.AliasName, s => s.MapFrom(c => c.Id))
                .ForMember(o => o.ServiceProvider, s => s.MapFrom(c => false))
                .ForMember(o => o.IsForeignCompany, s => s.MapFrom(c => false))
                .ForMember(o => o.IsBussinessClosed, s => s.MapFrom(c => false))
                .ForMember(o => o.PostalAddress, s => s.ResolveUsing<CompanyInformationPostalAddressResolver>())
                .ForMember(o => o.NatureOfBusiness, s => s.ResolveUsing<ChauffeursCompanyInformationQuarterChauffeurInsuranceResolver>())
                .ForMember(o => o.IsSeasonalBusiness, s => s.Ignore())
                .ForMember(o => o.Contact, s => s.ResolveUsing<ChauffeursCompanyInformationContactResolver>());
        }

        /// <summary>
        /// Registers maps into two company shapes used by the 941 form, plus one from the stored
        /// 941 company info.
        /// </summary>
        public static void CreateIRS941CompanyMappings()
        {
            // FinalReturn and DiferentAddress are ignored, so mapping leaves them at their
            // existing values for the caller to set.
            Mapper.CreateMap<Data.Entities.Company, Models.IRS94X.IRS941.Company>()
                .ForMember(x => x.Name, x => x.MapFrom(y => y.Name))
                .ForMember(x => x.MailingAddress, x => x.ResolveUsing<IRS941CompanyInformationPostalAddressResolver>())
                .ForMember(x => x.FinalReturn, x => x.Ignore())
                .ForMember(x => x.IRSDepartment, x => x.ResolveUsing<IRS941CompanyInformationQuarterIRSDeparmentResolver>())
                .ForMember(x => x.DiferentAddress, x => x.Ignore())
                .ForMember(x => x.NewAddress, x => x.ResolveUsing<IRS941CompanyInformationContactResolver>());

            // All signature and additional-signer members are ignored, so they must be filled by
            // the caller after mapping.
            Mapper.CreateMap<Data.Entities.Company, IRS941Model.Company>()
                .ForMember(x => x.Name, x => x.MapFrom(y => y.Name))
                .ForMember(x => x.Signature, x => x.Ignore())
                .ForMember(x => x.AdditionalSignerAccountant, x => x.Ignore())
                .ForMember(x => x.AdditionalSignerBookKeeper, x => x.Ignore())
                .ForMember(x => x.AdditionalSignerFirm, x => x.Ignore())
                .ForMember(x => x.MailingAddress, x => x.ResolveUsing<IRS941CompanyInformationPostalAddressResolver>())
                .ForMember(x => x.IRSDepartment, x => x.ResolveUsing<IRS941CompanyInformationQuarterIRSDeparmentResolver>())
                .ForMember(x => x.NewAddress, x => x.ResolveUsing<IRS941CompanyInformationContactResolver>());

            // Only the two ignored members are configured; every other member of the company model
            // is matched by name from the stored info.
            Mapper.CreateMap<Data.Entities.IRS941CompanyInfo, Models.IRS94X.IRS941.Company>()
                .ForMember(x => x.AdditionalSignerPersonalId, x => x.Ignore())
                .ForMember(x => x.AdditionalSignet, x => x.Ignore());
        }

        /// <summary>
        /// Configures two-way maps between the stored 941 return and its model, along with its
        /// enum, processing-information and Schedule B pieces.
        /// </summary>
        public static void CreateIRS941Mappings()
        {
            // EFileStatus becomes the enum member name, which the string-to-enum map below can
            // parse back.
            Mapper.CreateMap<IRS941, IRS941Model>()
                .ForMember(x => x.ProcessingInformation, x => x.MapFrom(y => y.CompanyInformation))
                .ForMember(x => x.Part1, x => x.MapFrom(y => y.Part1))
                .ForMember(x => x.ScheduleB, x => x.MapFrom(y => y.ScheduleB))
                .ForMember(x => x.Year, x => x.MapFrom(y => y.Year))
                .ForMember(x => x.Submitted, x => x.MapFrom(y => y.Submitted))
                .ForMember(x => x.SignatureInformation, x => x.MapFrom(y => y.SignatureInformation))
                .ForMember(x => x.EFileStatus, x => x.MapFrom(y => y.EFileStatus.ToString()));

            // A null or empty string gives default(EfileStatusType), the zero value. Otherwise
            // Enum.Parse matches the name case-sensitively and throws on an unknown name.
            Mapper.CreateMap<string, EfileStatusType>()
                .ConstructUsing(s => !string.IsNullOrEmpty(s) ? (EfileStatusType)Enum.Parse(typeof(EfileStatusType), s) : default(EfileStatusType));

            // A missing account type becomes an empty string instead of null.
            Mapper.CreateMap<Data.Entities.ProcessingInformation, ProcessingInformationModel>()
                .ForMember(m => m.AccountType, m => m.MapFrom(s => s.AccountType.HasValue ? s.AccountType.ToString() : string.Empty));

            // Reverses the map above: an empty string becomes null and any other text must be an
            // exact AccountType name.
            Mapper.CreateMap<ProcessingInformationModel, Data.Entities.ProcessingInformation>()
                .ForMember(x => x.AccountType, x => x.MapFrom(y => !string.IsNullOrEmpty(y.AccountType) ?
                        (AccountType?) Enum.Parse(typeof(AccountType), y.AccountType) :
                        (AccountType?) null));

            // IsEfileEarlyDate is worked out from the model's quarter and year by DatesUtil, not
            // copied from the source.
            Mapper.CreateMap<IRS941Model, IRS941>()
                .ForMember(x => x.IsEfileEarlyDate, x => x.MapFrom(y => DatesUtil.EFileEarlyDate(y.Quarter, y.Year)));

            // Computes the same early-date flag, this time from the stored return's quarter and
            // year.
            Mapper.CreateMap<IRS941, IRS941Model>()
                .ForMember(x => x.IsEfileEarlyDate, x => x.MapFrom(y => DatesUtil.EFileEarlyDate(y.Quarter, y.Year)));

            // Months and Id are ignored, so mapping a model onto an existing entity does not
            // replace its key or month collection.
            Mapper.CreateMap<IRS941ScheduleBModel, IRS941ScheduleB>()
                .ForMember(s => s.Months, x => x.Ignore())
                .ForMember(s => s.Id, x => x.Ignore());
            // LastDayWithPayment is not mapped and must be computed elsewhere.
            Mapper.CreateMap<IRS941ScheduleB, IRS941ScheduleBModel>().ForMember(s => s.LastDayWithPayment, x => x.Ignore());

            // Month1 reads Months[0], so the stored schedule needs at least one month entry for
            // this to work.
            Mapper.CreateMap<IRS941ScheduleB, IRS941ScheduleBModel>()
                .ForMember(s => s.Month1, x => x.MapFrom(y => y.Months[0].Number));

            // SubmittedDate is stamped with the local clock at the time of mapping, so each
            // mapping overwrites it. EFileStatus is taken from SubmittedStatus.
            Mapper.CreateMap<IRS941Model, IRS941>()
                .ForMember(s => s.SubmittedDate, x => x.MapFrom(y => DateTime.Now))
                .ForMember(s => s.EFileStatus, x => x.MapFrom(y => y.SubmittedStatus));
        }

        /// <summary>
        /// Sets up maps for the 499R-1B return and for the yearly company model. The yearly map
        /// copies Name, Id and EIN twice, into the plain members and into the members ending in 2.
        /// It sets IndividualActivity to the text "None" and fills AdditionalInformation through
        /// the postal address resolver.
        /// </summary>
        public static void CreateHacienda499R1BMappings()
        {
            // SignatureDate is set to the local time of mapping, not taken from the model.
            Mapper.CreateMap<Hacienda499R1BModel, Data.Entities.Hacienda499R1B>()
                .ForMember(x => x.SignatureDate, x => x.MapFrom(s => DateTime.Now));

            // The NAICS code id is turned into a string. Part1 is ignored, so the caller has to
            // fill it.
            Mapper.CreateMap<Data.Entities.Company, Hacienda499R1BModel>()
                .ForMember(x => x.BusinessName, x => x.MapFrom(y => y.Name))
                .ForMember(s => s.CompanyInformation, s => s.ResolveUsing<Hacienda499R1BCompanyInformationContactResolver>())
                .ForMember(o => o.CompanyAdditionalInformation, o => o.ResolveUsing<Hacienda499R1BCompanyInfoQuarterPRTreasuryDepartmentResolver>())
                .ForMember(o => o.NAICSCode, o => o.MapFrom(s => s.NAICSCodeId.ToString()))
                .ForMember(o => o.Part1, o => o.Ignore());

            // Uses the same contact and treasury-department resolvers as the model map above, and
            // leaves preparer information unset.
            Mapper.CreateMap<Data.Entities.Company, Models.Hacienda499R.Company>()
                .ForMember(o => o.BusinessName, o => o.MapFrom(s => s.Name))
                .ForMember(o => o.PrimaryContactInformation, o => o.ResolveUsing<Hacienda499R1BCompanyInformationContactResolver>())
                .ForMember(o => o.AdditionalInformation, o => o.ResolveUsing<Hacienda499R1BCompanyInfoQuarterPRTreasuryDepartmentResolver>())
                .ForMember(o => o.NAICSCode, o => o.MapFrom(s => s.NAICSCodeId.ToString()))
                .ForMember(o => o.PreparerOrOrganizationInformation, o => o.Ignore());

            // Three nullable dates become strings with a four-digit year, two-digit month and
            // two-digit day, or null when absent.
            Mapper.CreateMap<Data.Entities.Hacienda499R1BCompanyInfo, Models.Hacienda499R.Hacienda499R1BCompanyInfoModel>()
                .ForMember(o => o.FinalReturnDate, 
                    m => 
                    {
                        // The HasValue check keeps an empty final-return date as null instead of
                        // formatting a default date.
                        m.MapFrom(s => (s.FinalReturnFinalDate.HasValue ? s.FinalReturnFinalDate.Value.ToString("yyyy-MM-dd") : null));
                    }

                )
                .ForMember(o => o.TemporarilyFinalDate, 
                    m => 
                    {
                        // Uses the same null-or-format rule for the temporary final date.
                        m.MapFrom(s => (s.TemporarilyFinalDate.HasValue ? s.TemporarilyFinalDate.Value.ToString("yyyy-MM-dd") : null));
                    }

                )
                .ForMember(o => o.TemporarilyEstimatedDate, 
                    m => 
                    {
                        // Uses the same null-or-format rule for the temporary estimated date.
                        m.MapFrom(s => (s.TemporarilyEstimatedDate.HasValue ? s.TemporarilyEstimatedDate.Value.ToString("yyyy-MM-dd") : null));
                    }

                );

            // The wages-over-8000 flag is always false on the model, whatever the entity holds.
            Mapper.CreateMap<Data.Entities.Hacienda499R1BPart1_2, Models.Hacienda499R.Hacienda499R1BPart1_2Model>()
                .ForMember(o => o.HaveandPayWorkersPersonWagesExceeding8000Dollars, m => m.MapFrom(s => false));

            // UseValue supplies the constant false for every mapping.
            Mapper.CreateMap<Data.Entities.Hacienda499R1BPart3, Models.Hacienda499R.Hacienda499R1BPart2_3Model>()
                .ForMember(o => o.AmountsCarryIfLessThanOneHundredDollars, m => m.UseValue(false));
            
            // Yearly
            Mapper.CreateMap<Data.Entities.Company, Models.Hacienda499R.Hacienda499RCompanyInformationModel>()
                .ForMember(o => o.BusinessName, o => o.MapFrom(s => s.Name))
                .ForMember(o => o.AliasName, o => o.MapFrom(s => s.Id))
                .ForMember(o => o.EmployerIdentificationNumber, o => o.MapFrom(s => s.EIN))
                .ForMember(o => o.MailingAddress, o => o.MapFrom(s => s.PostalAddress))
                .ForMember(o => o.HaveDifferentAddress, o => o.MapFrom(s => false))
                .ForMember(o => o.IsCorporation, o => o.MapFrom(s => false))
                .ForMember(o => o.IndividualActivity, o => o.MapFrom(s => "None"))
                .ForMember(o => o.PrimaryContactInformation, o => o.ResolveUsing<UnemploymentAndDisabCompanyInformationContactResolver>())
                .ForMember(o => o.AdditionalInformation, o => o.ResolveUsing<CompanyInformationPostalAddressResolver>())
                .ForMember(o => o.UnemploymentAndDisability, o => o.ResolveUsing<UnemploymentAndDisabCompanyInformationQuarterRegularResolver>())
                .ForMember(o => o.Agriculture, o => o.ResolveUsing<UnemploymentAndDisabCompanyInformationQuarterAgricultureResolver>())
                .ForMember(o => o.BusinessName2, o => o.MapFrom(s => s.Name))
                .ForMember(o => o.AliasName2, o => o.MapFrom(s => s.Id))
                .ForMember(o => o.EmployerIdentificationNumber2, o => o.MapFrom(s => s.EIN));
        }
    }
}
