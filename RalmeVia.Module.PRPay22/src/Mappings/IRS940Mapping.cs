/*
 * Registers AutoMapper conversions between the IRS 940 entities, their view models and the company
 * record, and builds amended copies of a stored 940 return. Config must run before any Mapper.Map
 * call here, because the static mapper only knows the maps it has registered. MapIRS940XToIRS940X
 * relies on the entity-to-entity map from Config, then links the copy to its source and clears its
 * e-file state.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Models.IRS94X.IRS940;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public class IRS940Mapping
    {
        public static void Config()
        {
            // Id is skipped so a copied return does not take the source's Id.
            Mapper.CreateMap<IRS940, IRS940>()
                .ForMember(t => t.Id, m => m.Ignore());

            // EFileStatus goes to the model as the enum member's name, so Draft becomes "Draft".
            // The reverse map below turns that string back into the enum.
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

            //Where You Required To Pay
            Mapper.CreateMap<WhereYouRequiredToPay, string>()
                .ConvertUsing(location => location.ToString());
            // Enum.Parse throws on null or on any name that matches no member, and the match is
            // case-sensitive, so incoming strings must be exact member names.
            Mapper.CreateMap<string, WhereYouRequiredToPay>()
                .ConvertUsing(location => (WhereYouRequiredToPay)System.Enum.Parse(typeof(WhereYouRequiredToPay), location));

            Mapper.CreateMap<IRS940Form, IRS940FormModel>();
            Mapper.CreateMap<IRS940FormModel, IRS940Form>();

            Mapper.CreateMap<IRS940ScheduleA, IRS940ScheduleAModel>();
            Mapper.CreateMap<IRS940ScheduleAModel, IRS940ScheduleA>();

            // Rate is sent as text rounded to three decimals, so 0.0054 becomes "0.005".
            Mapper.CreateMap<IRS940ScheduleA<decimal>, IRS940ScheduleAModel<decimal>>()
                .ForMember(t => t.Rate, o => o.MapFrom(s => s.Rate.ToString("0.000")));

            Mapper.CreateMap<IRS940ScheduleAModel<decimal>, IRS940ScheduleA<decimal>>();
            Mapper.CreateMap<Worksheet, WorksheetModel>();
            Mapper.CreateMap<WorksheetModel, Worksheet>();

            Mapper.CreateMap<AdditionalCredit, AdditionalCreditModel>();
            Mapper.CreateMap<AdditionalCreditModel, AdditionalCredit>();
            Mapper.CreateMap<AdditionalCreditItems<decimal>, AdditionalCreditItemsModel>()
                .ForMember(t => t.Rate, o => o.MapFrom(s => s.Rate.ToString("0.000")));

            // A null or empty Id from the model gets a fresh Guid string, so every credit item
            // mapped back has an identifier.
            Mapper.CreateMap<AdditionalCreditItemsModel, AdditionalCreditItems<decimal>>()
                .ForMember(t => t.Id, o => o.MapFrom(s => string.IsNullOrEmpty(s.Id) ? System.Guid.NewGuid().ToString() : s.Id));

            Mapper.CreateMap<FutaTaxLiability, FutaTaxLiabilityModel>();
            Mapper.CreateMap<FutaTaxLiabilityModel, FutaTaxLiability>();
        }

        public static IRS940 MapIRS940XToIRS940X(IRS940 irs940X)
        {
            // The self-map from Config skips Id, so the copy does not reuse the source's Id.
            var irsForm = Mapper.Map<IRS940>(irs940X);
            // The copy stores the source's Id in Amends, which ties the amendment to the return it
            // changes.
            irsForm.Amends = irs940X.Id;
            irsForm.IsAmended = true;

            //EFile Information
            irsForm.EFileId = null;
            irsForm.EFileStatus = BrataLorServer.Models.V1.Enums.EfileStatusType.Draft;
            irsForm.SubmittedDate = null;
            irsForm.EFileRejectedReason = null;
            irsForm.ConfirmationNumber = null;
            irsForm.ManuallySubmitted = false;
            return irsForm;
        }
    }
}
