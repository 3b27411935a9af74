using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;
using RalmeVia.Module.PRPay22.Data.FileStructure.Export;
using RalmeVia.Module.PRPay22.Infrastructure.Helpers;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// The maps TextExporter uses for the employee and contractor text files. AutoMapperConfig.9
        /// holds them for another revision of the structures; these are the same maps on this
        /// revision's member names: the address comes from the postal address, the chauffeur and
        /// W-2 fields from their parts, and the employer id from the employee's EIN. A contractor's
        /// Name is its company name, or its last names for an individual, as the text import reads it.
        /// A company's file (TextExporter.ExportCompanies), which no piece maps on these members, is
        /// what CompanyTextImportSaga reads back: the postal address, the default contact, the
        /// industrial code and the entity type's letter. The payroll file's maps are PRPay17's
        /// AutoMapperConfig.6 on this structure's names: its five totals (gross is taxable plus
        /// non-taxable, net is gross less deductions), and each part's Other in its first custom column.
        /// </summary>
        static void TextExportMap()
        {
            Mapper.CreateMap<Employee, EmployeeTextExportStructure>()
                .ForMember(d => d.EmployerId, s => s.MapFrom(p => p.EIN))
                .ForMember(d => d.Address1, s => s.MapFrom(p => p.PostalAddress.Street))
                .ForMember(d => d.Address2, s => s.MapFrom(p => p.PostalAddress.Urbanization))
                .ForMember(d => d.City, s => s.MapFrom(p => p.PostalAddress.City))
                .ForMember(d => d.State, s => s.MapFrom(p => p.PostalAddress.State))
                .ForMember(d => d.Zip, s => s.MapFrom(p => p.PostalAddress.Zip))
                .ForMember(d => d.HouseholdEmployee, s => s.MapFrom(p => p.IsHousehold))
                .ForMember(d => d.AgriculturalEmployee, s => s.MapFrom(p => p.IsAgricultural))
                .ForMember(d => d.LicenseNo, s => s.MapFrom(p => p.Chauffeur.LicenseNo))
                .ForMember(d => d.LicensePlate, s => s.MapFrom(p => p.Chauffeur.LicensePlate))
                .ForMember(d => d.Marbete, s => s.MapFrom(p => p.Chauffeur.Marbete))
                .ForMember(d => d.PaidSticker, s => s.MapFrom(p => p.Chauffeur.PaidSticker))
                .ForMember(d => d.HireDate, s => s.MapFrom(p => p.Chauffeur.HireDate))
                .ForMember(d => d.StartedPension, s => s.MapFrom(p => p.W2PR.StartedPension))
                .ForMember(d => d.PensionAmount, s => s.MapFrom(p => p.W2PR.PensionAmount))
                .ForMember(d => d.HasPartialWages, s => s.MapFrom(p => p.W2PR.HasPartialWages))
                .ForMember(d => d.ExemptCode, s => s.MapFrom(p => p.W2PR.ExemptCode))
                .ForMember(d => d.ExemptCodeA, s => s.MapFrom(p => p.W2PR.ExemptCodeA))
                .ForMember(d => d.ExemptCodeB, s => s.MapFrom(p => p.W2PR.ExemptCodeB))
                .ForMember(d => d.ServicesRenderedQualifiedPhysicianAct142017, s => s.MapFrom(p => p.W2PR.ServicesRenderedQualifiedPhysicianAct142017))
                .ForMember(d => d.DomesticServices, s => s.MapFrom(p => p.W2PR.DomesticServices))
                .ForMember(d => d.Others, s => s.MapFrom(p => p.W2PR.Others))
                .ForMember(d => d.OthersSelection, s => s.MapFrom(p => p.W2PR.OthersSelection))
                .ForMember(d => d.NewEmployeeAct4, s => s.MapFrom(p => p.NewEmployeeAct4 ? "Y" : "N"));

            Mapper.CreateMap<Contractor, ContractorTextExportStructure>()
                .ForMember(d => d.Name, s => s.MapFrom(p => p.ContractorTypeId == ContractorType.Company ? p.CompanyName : string.Join(" ", p.LastName, p.SecondLastName).Trim()))
                .ForMember(d => d.FirstName, s => s.MapFrom(p => p.ContractorTypeId == ContractorType.Individual ? p.FirstName : string.Empty))
                .ForMember(d => d.Street, s => s.MapFrom(p => p.PostalAddress.Street))
                .ForMember(d => d.Urbanization, s => s.MapFrom(p => p.PostalAddress.Urbanization))
                .ForMember(d => d.City, s => s.MapFrom(p => p.PostalAddress.City))
                .ForMember(d => d.State, s => s.MapFrom(p => p.PostalAddress.State))
                .ForMember(d => d.Zip, s => s.MapFrom(p => p.PostalAddress.Zip))
                .ForMember(d => d.IsForeign, s => s.MapFrom(p => p.PostalAddress.IsForeign))
                .ForMember(d => d.Country, s => s.MapFrom(p => p.PostalAddress.IsForeign ? p.PostalAddress.Country : string.Empty));

            Mapper.CreateMap<Company, CompanyTextExportStructure>()
                .ForMember(d => d.Street, s => s.MapFrom(p => p.PostalAddress.Street))
                .ForMember(d => d.Urbanization, s => s.MapFrom(p => p.PostalAddress.Urbanization))
                .ForMember(d => d.City, s => s.MapFrom(p => p.PostalAddress.City))
                .ForMember(d => d.State, s => s.MapFrom(p => p.PostalAddress.State))
                .ForMember(d => d.Zip, s => s.MapFrom(p => p.PostalAddress.Zip))
                .ForMember(d => d.ContactFirstName, s => s.MapFrom(p => p.Contacts.FirstOrDefault(c => c.IsDefaultContact).FirstName))
                .ForMember(d => d.ContactLastName, s => s.MapFrom(p => p.Contacts.FirstOrDefault(c => c.IsDefaultContact).LastName))
                .ForMember(d => d.ContactPhone, s => s.MapFrom(p => p.Contacts.FirstOrDefault(c => c.IsDefaultContact).MainPhone))
                .ForMember(d => d.ContactEmail, s => s.MapFrom(p => p.Contacts.FirstOrDefault(c => c.IsDefaultContact).Email))
                .ForMember(d => d.IndustrialCode, s => s.MapFrom(p => p.IndustrialCodeId))
                .ForMember(d => d.EntityType, s => s.MapFrom(p => CompanyHelper.ConvertEntityTypeIdToLetter(p.EntityTypeId)));

            Mapper.CreateMap<Payroll, PayrollTextExportStructure>()
                .ForMember(s => s.TotalTaxableIncome, o => o.MapFrom(s => s.Taxable.Sum()))
                .ForMember(s => s.TotalNonTaxableIncome, o => o.MapFrom(s => s.NonTaxable.Sum()))
                .ForMember(s => s.TotalIncome, o => o.MapFrom(s => s.Taxable.Sum() + s.NonTaxable.Sum()))
                .ForMember(s => s.TotalDeductions, o => o.MapFrom(s => s.Deductions.Sum()))
                .ForMember(s => s.NetIncome, o => o.MapFrom(s => s.Taxable.Sum() + s.NonTaxable.Sum() - s.Deductions.Sum()));
            Mapper.CreateMap<PayrollTaxable, PayrollTextExportStructure>()
                .ForMember(s => s.CustomIncome1, o => o.MapFrom(s => s.Other));
            Mapper.CreateMap<PayrollNonTaxable, PayrollTextExportStructure>()
                .ForMember(s => s.CustomNonTaxable1, o => o.MapFrom(s => s.Other));
            Mapper.CreateMap<PayrollDeductions, PayrollTextExportStructure>()
                .ForMember(s => s.CustomDeduction1, o => o.MapFrom(s => s.Other));
        }
    }
}
