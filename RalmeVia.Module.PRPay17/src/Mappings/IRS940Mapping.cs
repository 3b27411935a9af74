/*
 * Registers the AutoMapper maps that move IRS 940 data between entities and models, and builds
 * amended copies of a return. Config must run before MapIRS940XToIRS940X, which relies on the
 * IRS940-to-IRS940 map created here. Most pairs are mapped both ways by matching member names. The
 * explicit members cover renamed fields, the e-file status carried as text, and rates formatted as
 * strings.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.Enums;
using RalmeVia.Module.PRPay17.Models;

namespace RalmeVia.Module.PRPay17.Mappings
{
    public class IRS940Mapping
    {
        public static void Config()
        {
            // Id is ignored so a copied return keeps the new instance's default key instead of the
            // source record's.
            Mapper.CreateMap<IRS940, IRS940>()
                .ForMember(t => t.Id, m => m.Ignore());

            // The model sees the e-file status as the enum member name, so EfileStatusType.Draft
            // becomes "Draft".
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


            // These converters apply wherever a mapped member pairs WhereYouRequiredToPay with a
            // string; Enum.Parse throws ArgumentException when the text matches no member name.
            Mapper.CreateMap<WhereYouRequiredToPay, string>()
              .ConvertUsing(location => location.ToString());
            Mapper.CreateMap<string, WhereYouRequiredToPay>()
                .ConvertUsing(location => (WhereYouRequiredToPay)System.Enum.Parse(typeof(WhereYouRequiredToPay), location));

            Mapper.CreateMap<IRS940Form, IRS940FormModel>();
            Mapper.CreateMap<IRS940FormModel, IRS940Form>();

            Mapper.CreateMap<IRS940ScheduleA, IRS940ScheduleAModel>();
            Mapper.CreateMap<IRS940ScheduleAModel, IRS940ScheduleA>();

            // Rate becomes text with three decimals, so 0.054 gives "0.054" and 0.0054 rounds to
            // "0.005".
            Mapper.CreateMap<IRS940ScheduleA<decimal>, IRS940ScheduleAModel<decimal>>()
                .ForMember(t => t.Rate, o => o.MapFrom(s => s.Rate.ToString("0.000")));

            Mapper.CreateMap<IRS940ScheduleAModel<decimal>, IRS940ScheduleA<decimal>>();

            Mapper.CreateMap<Worksheet, WorksheetModel>();
            Mapper.CreateMap<WorksheetModel, Worksheet>();

            Mapper.CreateMap<AdditionalCredit, AdditionalCreditModel>();
            Mapper.CreateMap<AdditionalCreditModel, AdditionalCredit>();
            Mapper.CreateMap<AdditionalCreditItems<decimal>, AdditionalCreditItemsModel>()
                .ForMember(t => t.Rate, o => o.MapFrom(s => s.Rate.ToString("0.000")));
            // Model items with an empty Id get a fresh GUID string, so new rows arrive with a key.
            Mapper.CreateMap<AdditionalCreditItemsModel, AdditionalCreditItems<decimal>>()
                .ForMember(t => t.Id, o => o.MapFrom(s => string.IsNullOrEmpty(s.Id) ?  System.Guid.NewGuid().ToString(): s.Id));

            Mapper.CreateMap<FutaTaxLiability, FutaTaxLiabilityModel>();
            Mapper.CreateMap<FutaTaxLiabilityModel, FutaTaxLiability>();


        }

        public static IRS940 MapIRS940XToIRS940X(IRS940 irs940X)
        {
            // Copies every mapped member except Id. It then points Amends at the source Id and
            // resets the e-file fields, so the amendment starts as an unsubmitted draft.
            var mappedX = Mapper.Map<IRS940>(irs940X);            

            mappedX.Amends = irs940X.Id;
            mappedX.IsAmended = true;
            mappedX.EFileId = null;
            mappedX.EFileStatus = BrataLorServer.Models.V1.Enums.EfileStatusType.Draft;
            mappedX.SubmittedDate = null;
            mappedX.EFileRejectedReason = null;
            mappedX.ConfirmationNumber = null;
            mappedX.ManuallySubmitted = false;

            return mappedX;
        }


    }
}
