using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.FileStructure.Import;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Mappings
{
    public static partial class AutoMapperConfig
    {
        /// <summary>
        /// The maps the employee, contractor and payroll text imports and the TuChequera import use,
        /// from AutoMapperConfig.9 on this revision's member names: the SSN padded to nine digits,
        /// the Y/N and T/F marks read as booleans, the contractor's waiver, exemption and retirement
        /// plan codes through the helpers of AutoMapperConfig.cs; and from PRPay17's AutoMapperConfig.6,
        /// the payroll's custom income, non-taxable and deduction columns summed into each part's
        /// Other. No piece maps the employee's address: its Address1 and Address2 are the street and
        /// urbanization, as the employee export writes them.
        /// </summary>
        static void TextImportMap()
        {
            Mapper.CreateMap<EmployeeTextImportStructure, Employee>()
                .ForMember(d => d.SSN, s => s.MapFrom(p => p.SSN.FormatNumbers().PadLeft(9, '0')))
                .ForMember(d => d.NewEmployeeAct4, s => s.MapFrom(p => (p.NewEmployeeAct4.ToUpper() == "T" || p.NewEmployeeAct4.ToUpper() == "Y")));

            Mapper.CreateMap<EmployeeTextImportStructure, Address>()
                .ForMember(d => d.Street, s => s.MapFrom(p => p.Address1))
                .ForMember(d => d.Urbanization, s => s.MapFrom(p => p.Address2));

            Mapper.CreateMap<ContractorTextImportStructure, Contractor>()
                .ForMember(d => d.SSN, s => s.MapFrom(p => p.SSN.PadLeft(9, '0')))
                .ForMember(d => d.IsInactive, s => s.MapFrom(p => p.IsInactive.ToUpper() == "T" || p.IsInactive.ToUpper() == "Y"))
                .ForMember(d => d.HasWaiverCertificate, s => s.MapFrom(p => !AutoMapperConfig.HasExemptCode(p) && (p.HasWaiverCertificate.ToUpper() == "T" || p.HasWaiverCertificate.ToUpper() == "Y")))
                .ForMember(d => d.WaiverTypeId, s => s.MapFrom(p => AutoMapperConfig.GetWaiverType(p)))
                .ForMember(d => d.RetirementPlansAndAnnuitiesTypeId, s => s.MapFrom(p => AutoMapperConfig.GetRetirementPlansAndAnnuitiesType(p)))
                .ForMember(d => d.HasExemptCode, s => s.MapFrom(p => AutoMapperConfig.HasExemptCode(p)))
                .ForMember(d => d.ExemptCode, s => s.MapFrom(p => AutoMapperConfig.HasExemptCode(p) ? p.ExemptCode.Trim().ToLower() : string.Empty));

            Mapper.CreateMap<ContractorTextImportStructure, Address>()
                .ForMember(d => d.Zip, s => s.MapFrom(p => p.Zip.Replace("-", string.Empty)));

            Mapper.CreateMap<PayrollTextImportStructure, PayrollTaxable>()
                .ForMember(s => s.Other, o => o.MapFrom(s => s.CustomIncome1 + s.CustomIncome2 + s.CustomIncome3 + s.CustomIncome4 + s.CustomIncome5));
            Mapper.CreateMap<PayrollTextImportStructure, PayrollNonTaxable>()
                .ForMember(s => s.Other, o => o.MapFrom(s => s.CustomNonTaxable1 + s.CustomNonTaxable2 + s.CustomNonTaxable3 + s.CustomNonTaxable4 + s.CustomNonTaxable5));
            Mapper.CreateMap<PayrollTextImportStructure, PayrollDeductions>()
                .ForMember(s => s.Other, o => o.MapFrom(s => s.CustomDeduction1 + s.CustomDeduction2 + s.CustomDeduction3 + s.CustomDeduction4 + s.CustomDeduction5 + s.OtherDeductions));
            Mapper.CreateMap<PayrollTuChequeraImportStructure, PayrollTaxable>()
                .ForMember(s => s.Other, o => o.MapFrom(s => s.CustomIncome1 + s.CustomIncome2 + s.CustomIncome3 + s.CustomIncome4 + s.CustomIncome5));
            Mapper.CreateMap<PayrollTuChequeraImportStructure, PayrollNonTaxable>()
                .ForMember(s => s.Other, o => o.MapFrom(s => s.CustomNonTaxable1 + s.CustomNonTaxable2 + s.CustomNonTaxable3 + s.CustomNonTaxable4 + s.CustomNonTaxable5));
            Mapper.CreateMap<PayrollTuChequeraImportStructure, PayrollDeductions>()
                .ForMember(s => s.Other, o => o.MapFrom(s => s.CustomDeduction1 + s.CustomDeduction2 + s.CustomDeduction3 + s.CustomDeduction4 + s.CustomDeduction5 + s.OtherDeductions));
        }
    }
}
