/*
 * Registers the AutoMapper static maps between the IRS940 entities and their view models, and
 * builds amended copies of a return. The maps cover the return, company info, form, schedule A,
 * worksheet, additional credit and FUTA liability types, mostly in both directions. Config must
 * run before any Mapper.Map call, including the one inside MapIRS940XToIRS940X, which relies on
 * the IRS940-to-IRS940 self-map. That method copies a return, links the copy to the source through
 * Amends and clears every e-file and submission field, so the amendment starts out unsubmitted.
 */
using AutoMapper;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Enums;
using RalmeVia.Module.PRPay18.Models;

namespace RalmeVia.Module.PRPay18.Mappings
{
    public class IRS940Mapping
    {
        public static void Config()
        {
            // The self-map exists for MapIRS940XToIRS940X; ignoring Id keeps the source's key off
            // the copy, so the amendment can be saved as a separate record.
            Mapper.CreateMap<IRS940, IRS940>()
                .ForMember(t => t.Id, m => m.Ignore());

            // SubmittedStatus carries the EFileStatus enum member's name as text, not its number.
            Mapper.CreateMap<IRS940, IRS940Model>()
                .ForMember(t => t.Submitted, o => o.MapFrom(s => s.Submitted))
                .ForMember(t => t.SubmittedStatus, o => o.MapFrom(s => s.EFileStatus.ToString()));

            Mapper.CreateMap<IRS940Model, IRS940>()
                .ForMember(t => t.Submitted, o => o.MapFrom(s => s.Submitted))
                .ForMember(t => t.EFileStatus, o => o.MapFrom(s => s.SubmittedStatus));

            Mapper.CreateMap<Company, IRS940CompanyInfo>()
                .ForMember(t => t.CompanyName, o => o.MapFrom(s => s.Name));

            Mapper.CreateMap<Company, IRS940CompanyInfoModel>()
                .ForMember(t => t.CompanyName, o => o.MapFrom(s => s.Name));

            Mapper.CreateMap<IRS940CompanyInfo, IRS940CompanyInfoModel>();
            Mapper.CreateMap<IRS940CompanyInfoModel, IRS940CompanyInfo>();

            // These converters turn the enum into its member name and back; Enum.Parse throws for
            // text that is neither a member name nor a number.
            Mapper.CreateMap<WhereYouRequiredToPay, string>().ConvertUsing(location => location.ToString());
            Mapper.CreateMap<string, WhereYouRequiredToPay>().ConvertUsing(location => (WhereYouRequiredToPay)System.Enum.Parse(typeof(WhereYouRequiredToPay), location));
            Mapper.CreateMap<IRS940Form, IRS940FormModel>();
            Mapper.CreateMap<IRS940FormModel, IRS940Form>();

            Mapper.CreateMap<IRS940ScheduleA, IRS940ScheduleAModel>();
            Mapper.CreateMap<IRS940ScheduleAModel, IRS940ScheduleA>();

            // Rate becomes text with exactly three decimals, so 0.05m maps to "0.050"; the reverse
            // map is left to AutoMapper's default conversion.
            Mapper.CreateMap<IRS940ScheduleA<decimal>, IRS940ScheduleAModel<decimal>>()
                .ForMember(t => t.Rate, o => o.MapFrom(s => s.Rate.ToString("0.000")));
            Mapper.CreateMap<IRS940ScheduleAModel<decimal>, IRS940ScheduleA<decimal>>();
            
            Mapper.CreateMap<Worksheet, WorksheetModel>();
            Mapper.CreateMap<WorksheetModel, Worksheet>();

            Mapper.CreateMap<AdditionalCredit, AdditionalCreditModel>();
            Mapper.CreateMap<AdditionalCreditModel, AdditionalCredit>();
            Mapper.CreateMap<AdditionalCreditItems<decimal>, AdditionalCreditItemsModel>()
                .ForMember(t => t.Rate, o => o.MapFrom(s => s.Rate.ToString("0.000")));
            // A model row with a null or empty Id gets a fresh GUID string, so each newly added
            // credit line gets an identifier; existing Ids pass through unchanged.
            Mapper.CreateMap<AdditionalCreditItemsModel, AdditionalCreditItems<decimal>>()
                .ForMember(t => t.Id, o => o.MapFrom(s => string.IsNullOrEmpty(s.Id) ? System.Guid.NewGuid().ToString() : s.Id));

            Mapper.CreateMap<FutaTaxLiability, FutaTaxLiabilityModel>();
            Mapper.CreateMap<FutaTaxLiabilityModel, FutaTaxLiability>();
        }

        /// <summary>
        /// Requires Config to have run. The copy points back to the source through Amends, and all
        /// e-file results (id, status zero value, date, rejection, confirmation, manual flag) are
        /// cleared so the amended return is treated as not yet filed.
        /// </summary>
        public static IRS940 MapIRS940XToIRS940X(IRS940 irs940X)
        {
            var result = Mapper.Map<IRS940, IRS940>(irs940X);
            result.Amends = irs940X.Id;
            result.IsAmended = true;
            result.EFileId = null;
            result.EFileStatus = 0;
            result.SubmittedDate = null;
            result.EFileRejectedReason = null;
            result.ConfirmationNumber = null;
            result.ManuallySubmitted = false;
            return result;
        }
    }
}
