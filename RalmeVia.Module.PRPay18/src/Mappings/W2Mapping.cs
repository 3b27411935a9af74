/*
 * Registers AutoMapper conversions from W2 and W2C payroll entities, search index rows, edit
 * statuses and companies into the W2 data models and the title-search template row. Most maps copy
 * members by matching name, and explicit rules cover the rest: nullable dates become "yyyy-MM-dd"
 * strings, true booleans become "Y" or "X" markers with null for false, and related records read
 * through null checks. Several source and destination pairs are registered more than once, each
 * registration adding different member rules. The maps take effect only once AutoMapper runs
 * Configure on this profile.
 */
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay18.Data.Entities;
using RalmeVia.Module.PRPay18.Data.Indexes;
using RalmeVia.Module.PRPay18.Models;

namespace RalmeVia.Module.PRPay18.Mappings
{
    public class W2Mapping : Profile
    {
        /// <summary>
        /// Fixed name under which AutoMapper keys this profile's maps.
        /// </summary>
        public override string ProfileName
        {
            get { return "W2Mapping"; }
        }

        /// <summary>
        /// AutoMapper calls this when the profile is added to a configuration, so the maps exist
        /// only after that.
        /// </summary>
        protected override void Configure()
        {
            // Model-to-model copy that keeps the birth date only when the exemption code contains
            // "E": a code "XE" keeps it and "X" yields null.
            CreateMap<W2DataModel, W2DataModel>()
                .ForMember(m => m.EmployeeBirthDate,
                    m => m.MapFrom(s => s.ExemptSalaryCode.Contains("E") ? s.EmployeeBirthDate : null));

            // A stored birth date of 7 March 1980 becomes "1980-03-07"; a missing one stays null
            // instead of throwing on Value.
            CreateMap<W2Data, W2DataModel>()
                .ForMember(m => m.EmployeeBirthDate,
                    m => m.MapFrom(s => s.EmployeeBirthDate.HasValue ? s.EmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null));

            // Same date formatting for the original birth date of a correction record.
            CreateMap<W2CData, W2CDataModel>()
                .ForMember(m => m.OriginalEmployeeBirthDate,
                    m => m.MapFrom(s => s.OriginalEmployeeBirthDate.HasValue ? s.OriginalEmployeeBirthDate.Value.ToString("yyyy-MM-dd") : null));

            CreateMap<W2CData, W2CDataModel>()
                .ForMember(m => m.EmployeeBirthDateCorrected,
                    m => m.MapFrom(s => s.EmployeeBirthDateCorrected.HasValue ? s.EmployeeBirthDateCorrected.Value.ToString("yyyy-MM-dd") : null));

            // Copies search index fields one by one onto the template row. The mask and
            // edit-status members are ignored, so they keep their defaults here and are filled by
            // other maps.
            CreateMap<W2Search, W2.TitleSearch.TemplateRow>()
                .ForMember(r => r.AuditCode, m => m.MapFrom(s => s.AuditCode))
                .ForMember(r => r.ComCode, m => m.MapFrom(s => s.ComCode))
                .ForMember(r => r.MasterID, m => m.MapFrom(s => s.MasterID))
                .ForMember(r => r.EmpSSN, m => m.MapFrom(s => s.EmpSSN))
                .ForMember(r => r.Year, m => m.MapFrom(s => s.Year))
                .ForMember(r => r.BatchCode, m => m.MapFrom(s => s.BatchCode))
                .ForMember(r => r.SelectCode, m => m.MapFrom(s => s.SelectCode))
                .ForMember(r => r.EmpNameCode, m => m.MapFrom(s => s.EmpNameCode))
                .ForMember(r => r.SortCode, m => m.MapFrom(s => s.SortCode))
                .ForMember(r => r.ProcessLevelCode, m => m.MapFrom(s => s.ProcessLevelCode))
                .ForMember(r => r.OrganizationName, m => m.MapFrom(s => s.OrganizationName))
                .ForMember(r => r.OrganizationCode, m => m.MapFrom(s => s.OrganizationCode))
                .ForMember(r => r.OrganizationName2, m => m.MapFrom(s => s.OrganizationName2))
                .ForMember(r => r.FileNumberID, m => m.MapFrom(s => s.FileNumberID))
                .ForMember(r => r.GroupTermMask, m => m.Ignore())
                .ForMember(r => r.NonqualifiedDeferredCompensationMask, m => m.Ignore())
                .ForMember(r => r.RetirementPlanMask, m => m.Ignore())
                .ForMember(r => r.StatutoryEmployeeMask, m => m.Ignore())
                .ForMember(r => r.EaStatusCodes, m => m.Ignore())
                .ForMember(r => r.EaMessages, m => m.Ignore())
                .ForMember(r => r.Eaw2Exists, m => m.Ignore())
                .ForMember(r => r.Eaw2Other, m => m.Ignore())
                .ForMember(r => r.Eaw2Updated, m => m.Ignore());

            // An empty EaStatus collection gives null codes and messages instead of empty lists.
            // Otherwise its keys become the status codes and its values the messages.
            CreateMap<EditStatus, W2.TitleSearch.TemplateRow>()
                .ForMember(r => r.EaStatusCodes, m => m.MapFrom(s => s.EaStatus.Count == 0 ? null : s.EaStatus.Keys))
                .ForMember(r => r.EaMessages, m => m.MapFrom(s => s.EaStatus.Count == 0 ? null : s.EaStatus.Values));

            // Each related-record read checks for null first, so a W2 with no Company, Employee or
            // PayrollRecord yields null columns instead of failing. A true SignaturesOnFile
            // becomes "Y"; false becomes null.
            CreateMap<W2, W2.TitleSearch.TemplateRow>()
                .ForMember(r => r.Id, m => m.MapFrom(s => s.Id))
                .ForMember(r => r.SignaturesOnFile, m => m.MapFrom(s => s.SignaturesOnFile ? "Y" : null))
                .ForMember(r => r.OrganizationIdentifier, m => m.MapFrom(s => s.Company == null ? null : s.Company.OrganizationScopeID))
                .ForMember(r => r.EmployeePin, m => m.MapFrom(s => s.Employee == null ? null : s.Employee.PIN))
                .ForMember(r => r.EmployeeFederalEin, m => m.MapFrom(s => s.Employee == null ? null : s.Employee.FederalEin))
                .ForMember(r => r.PayrollYear, m => m.MapFrom(s => s.PayrollRecord == null ? null : s.PayrollRecord.PayrollYear))
                .ForMember(r => r.PayBatchCode, m => m.MapFrom(s => s.PayrollRecord == null ? null : s.PayrollRecord.PayBatchCode))
                .ForMember(r => r.BookPrintFlag, m => m.MapFrom(s => s.Company == null ? null : s.Company.BookPrintFlag))
                .ForMember(r => r.CompanyCode, m => m.MapFrom(s => s.Employee == null ? null : s.Employee.CompanyCode))
                .ForMember(r => r.PinName, m => m.MapFrom(s => s.Employee == null ? null : s.Employee.PinName))
                .ForMember(r => r.EmployeePinName, m => m.MapFrom(s => s.Employee == null ? null : s.Employee.EmployeePinName));

            // The household commission amounts come from differently named source members, which
            // name matching alone would not link.
            CreateMap<W2, W2CDataModel>()
                .ForMember(m => m.HhCommissionAmount, m => m.MapFrom(s => s.Ea3Amount))
                .ForMember(m => m.TaxableHhCommissionAmount, m => m.MapFrom(s => s.Ea2Amount));

            // Each true flag becomes "X" and each false flag becomes null, e.g.
            // DishonestyFraudSubject = true sets DishonestyFraudSubjected to "X".
            CreateMap<W2, W2CDataModel>()
                .ForMember(m => m.EmployerBookDishonestAction,
                    m => m.MapFrom(s => s.DishonestyBookAction ? "X" : null))
                .ForMember(m => m.DishonestyDoubleDamagesAssessed,
                    m => m.MapFrom(s => s.DishonestyDoubleDamages ? "X" : null))
                .ForMember(m => m.DishonestyFraudSubjected,
                    m => m.MapFrom(s => s.DishonestyFraudSubject ? "X" : null))
                .ForMember(m => m.AdditionalStateReportingClaimed,
                    m => m.MapFrom(s => s.RefundSsCredit ? "X" : null));

            // The single DateOfBirth feeds both the original birth date here and the corrected
            // birth date in the next map.
            CreateMap<W2, W2CDataModel>()
                .ForMember(m => m.OriginalEmployeeBirthDate,
                    m => m.MapFrom(s => s.DateOfBirth.HasValue ? s.DateOfBirth.Value.ToString("yyyy-MM-dd") : null));

            CreateMap<W2, W2CDataModel>()
                .ForMember(m => m.EmployeeBirthDateCorrected,
                    m => m.MapFrom(s => s.DateOfBirth.HasValue ? s.DateOfBirth.Value.ToString("yyyy-MM-dd") : null));

            // No member rules, so only members whose names match are copied.
            CreateMap<W2C, W2.TitleSearch.TemplateRow>();

            // Edit-status and Eaw2 members are ignored, so this map leaves them for the EditStatus
            // map and others to fill.
            CreateMap<W2, W2.TitleSearch.TemplateRow>()
                .ForMember(r => r.Id, m => m.MapFrom(s => s.Id))
                .ForMember(r => r.EaStatusCodes, m => m.Ignore())
                .ForMember(r => r.EaMessages, m => m.Ignore())
                .ForMember(r => r.Eaw2Exists, m => m.Ignore())
                .ForMember(r => r.Eaw2Other, m => m.Ignore())
                .ForMember(r => r.Eaw2Updated, m => m.Ignore());

            // Copies only Company members whose names match the template row.
            CreateMap<Company, W2.TitleSearch.TemplateRow>();

            CreateMap<W2C, W2.TitleSearch.TemplateRow>();

            CreateMap<W2C, W2.TitleSearch.TemplateRow>();

            CreateMap<Company, W2.TitleSearch.TemplateRow>();
        }
    }
}
