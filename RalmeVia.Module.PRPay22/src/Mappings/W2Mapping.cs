/*
 * Registers AutoMapper type maps that move payroll W2 and W2C data between stored entities, edit
 * models, search-index results, report rows and PDF form models. Config adds every map to the
 * static Mapper, so it must run before any Mapper.Map call for these type pairs. Most maps rely on
 * AutoMapper's same-name member matching and override only the members whose names differ or whose
 * values are derived. The derived values are flag letters built from booleans or from code tests
 * on F1Codes, summed income totals, and fields that depend on whether the employee location's
 * State is "PR". Company maps fill the employer and contact parts of the same PDF models that the
 * W2 and W2C maps fill with amounts.
 */
using System;
using System.Linq;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Indexes;
using RalmeVia.Module.PRPay22.Models.Company;
using RalmeVia.Module.PRPay22.Models.Reports.Employee;
using RalmeVia.Module.PRPay22.Models.W2;
using RalmeVia.Module.PRPay22.PdfMappings.Entities;
using W2CData = RalmeVia.Module.PRPay22.Data.Entities.W2CData;
using W2 = RalmeVia.Module.PRPay22.Data.Entities.W2;


namespace RalmeVia.Module.PRPay22.Mappings
{
    public partial class W2Mapping
    {
        /// <summary>
        /// Builds the whole configuration in one pass and returns nothing. Each call adds a map to
        /// the shared static Mapper, so later Map calls anywhere in the module use these rules.
        /// </summary>
        public static void Config()
        {
            // ReverseMap also registers W2Model to W2 under default name matching, so edits made
            // on the model can be mapped back onto the entity.
            Mapper.CreateMap<W2, W2Model>()
                  .ReverseMap();

            // Same-type maps let Mapper.Map copy member values from one W2, W2C or W2CData
            // instance onto another of the same type by name.
            Mapper.CreateMap<W2, W2>();

            Mapper.CreateMap<W2C, W2C>();

            Mapper.CreateMap<W2CData, W2CData>();

            // W2CompanyInfo has both a self map for copying between instances and a two-way map to
            // its model.
            Mapper.CreateMap<W2CompanyInfo, W2CompanyInfo>();
            Mapper.CreateMap<W2CompanyInfo, W2CompanyInfoModel>()
                  .ReverseMap();

            // This two-way map is registered first, and explicit maps for both directions follow
            // with null substitutes for the birth date.
            Mapper.CreateMap<W2Data, W2DataModel>()
                  .ReverseMap();

            // When the model's EmployeeBirthDate is null, the entity gets DateTime.Today. The
            // argument is evaluated once when Config runs, so the substitute is the configuration
            // day and not the day of each later mapping.
            Mapper.CreateMap<W2DataModel, W2Data>()
                  .ForMember(d => d.EmployeeBirthDate, m => m.NullSubstitute(DateTime.Today));

            // In the entity to model direction, a null birth date is replaced with the fixed
            // string given here rather than today's date.
            Mapper.CreateMap<W2Data, W2DataModel>()
                  .ForMember(d => d.EmployeeBirthDate, m => m.NullSubstitute("01/01/2017"));

            // The W2C, amount-info and data maps are two-way by convention. The explicit W2CData
            // maps below add null handling for both birth dates in each direction.
            Mapper.CreateMap<W2C, W2CModel>()
                  .ReverseMap();
            Mapper.CreateMap<W2CAmountInfo, W2CAmountInfoModel>()
                  .ReverseMap();
            Mapper.CreateMap<W2CData, W2CDataModel>()
                  .ReverseMap();
            // Both birth dates take DateTime.Today when null. Like the other substitutes, today is
            // captured when Config runs.
            Mapper.CreateMap<W2CData, W2CDataModel>()
                  .ForMember(d => d.OriginalEmployeeBirthDate, m => m.NullSubstitute(DateTime.Today))
                  .ForMember(d => d.CorrectEmployeeBirthDate, m => m.NullSubstitute(DateTime.Today));
            // The reverse direction uses the same substitutes, so saving a model with empty birth
            // dates stores the configuration-time date in both fields.
            Mapper.CreateMap<W2CDataModel, W2CData>()
                  .ForMember(d => d.OriginalEmployeeBirthDate, m => m.NullSubstitute(DateTime.Today))
                  .ForMember(d => d.CorrectEmployeeBirthDate, m => m.NullSubstitute(DateTime.Today));
                


            // A search result becomes a W2C entity by name matching only, with no member
            // overrides.
            Mapper.CreateMap<W2CSearchIndex.Result, W2C>();
                

            // The Original and Correct name and social security fields are filled from the same
            // src.Employee. A new W2CData therefore starts with identical values on both sides.
            // For example, Employee.FirstName "Ana" gives both OriginalEmployeeFirstName and
            // CorrectEmployeeFirstName "Ana", and the two only differ once one side is edited.
            Mapper.CreateMap<W2CSearchIndex.Result, W2CData>()
                  .ForMember(d => d.OriginalEmployeeFirstName, m => m.MapFrom(src => src.Employee.FirstName))
                  .ForMember(d => d.OriginalEmployeeLastName, m => m.MapFrom(src => src.Employee.LastName))
                  .ForMember(d => d.OriginalEmployeeSocialSecurity, m => m.MapFrom(src => src.Employee.SocialSecurity))

                  .ForMember(d => d.CorrectEmployeeFirstName, m => m.MapFrom(src => src.Employee.FirstName))
                  .ForMember(d => d.CorrectEmployeeLastName, m => m.MapFrom(src => src.Employee.LastName))
                  .ForMember(d => d.CorrectEmployeeSocialSecurity, m => m.MapFrom(src => src.Employee.SocialSecurity))
                  .ForMember(d => d.EmployeeNumber, m => m.MapFrom(src => src.Employee.EmployeeNumber))
                  .ForMember(d => d.EmployeeLocation, m => m.MapFrom(src => src.Employee.Location))
                  .ForMember(d => d.EmployeeId, m => m.MapFrom(src => src.Employee.EmployeeId));


            // Builds a W2 report row. Booleans become single letters: SF7IsConsecutive gives "C",
            // SF8IsHealthPlan gives "H", SF9IsCharityContribution gives "T", and false gives "".
            // Wages and SocialSecurityWages both add F1GovernmentPensionContribuition to F1Wages.
            // Total adds the eight listed F1 amounts, so wages 1000, pension 200, commissions 50,
            // allowances 25, tips 10 and three further amounts of 5 each give 1300 while Wages
            // shows 1200. Codes "AD" or "ZZ" set Law324 "AD" and ExemptSalaryCode "X".
            // EFileConfirmationNumber is kept only when EmployeeLocation.State is "PR".
            Mapper.CreateMap<W2, W2ReportModel>()
                  .ForMember(d => d.EmployeeSocialSecurity, m => m.MapFrom(src => src.Employee.SocialSecurity))
                  .ForMember(d => d.EmployeeName, m => m.MapFrom(src => src.Employee.FullName))
                  .ForMember(d => d.EmployeeNumber, m => m.MapFrom(src => src.Employee.EmployeeNumber))
                  .ForMember(d => d.SerialNumber, m => m.MapFrom(src => src.SF7IsConsecutive ? "C" : ""))
                  .ForMember(d => d.HealthPlan, m => m.MapFrom(src => src.SF8IsHealthPlan ? "H" : ""))
                  .ForMember(d => d.CharityContribution, m => m.MapFrom(src => src.SF9IsCharityContribution ? "T" : ""))
                  .ForMember(d => d.Wages, m => m.MapFrom(src => src.F1Wages + src.F1GovernmentPensionContribuition))
                  .ForMember(d => d.Commissions, m => m.MapFrom(src => src.F1Commissions))
                  .ForMember(d => d.Allowances, m => m.MapFrom(src => src.F1Allowances))
                  .ForMember(d => d.Tips, m => m.MapFrom(src => src.F1TipsReported))
                  .ForMember(d => d.Total, m => m.MapFrom(src => 
                      (src.F1Wages + 
                       src.F1GovernmentPensionContribuition +
                       src.F1Commissions + 
                       src.F1Allowances + 
                       src.F1TipsReported + 
                       src.F1TaxableCodeU + 
                       src.F1TaxableCostIncurredByEmployee + 
                       src.F1IncomeForWhichTaxGreaterThanWage))
                      )
                  .ForMember(d => d.Reimbursement, m => m.MapFrom(src => src.F1NonTaxableCodeL))
                  .ForMember(d => d.Withholding, m => m.MapFrom(src => src.F2TotalFITW))
                  .ForMember(d => d.OtherRetirement, m => m.MapFrom(src => src.F1MandatoryPensionContribuition))
                  .ForMember(d => d.CODA401K, m => m.MapFrom(src => src.F1Codes))
                  .ForMember(d => d.Law324, m => m.MapFrom(src => src.F1Codes.Contains("AD") || src.F1Codes.Contains("ZZ") ? "AD" : ""))
                  .ForMember(d => d.ExemptSalaryCode, m => m.MapFrom(src => src.F1Codes.Contains("AD") || src.F1Codes.Contains("ZZ") ? "X" : ""))
                  .ForMember(d => d.Law324A, m => m.MapFrom(src => src.F1Codes.Contains("X1") ? "X1" : ""))
                  .ForMember(d => d.ExemptSalaryCodeA, m => m.MapFrom(src => src.F1Codes.Contains("X1") ? "Y" : ""))
                  .ForMember(d => d.Law324B, m => m.MapFrom(src => src.F1Codes.Contains("X2") ? "X2" : ""))
                  .ForMember(d => d.ExemptSalaryCodeB, m => m.MapFrom(src => src.F1Codes.Contains("X2") ? "Z" : ""))
                  .ForMember(d => d.SavingProgram, m => m.MapFrom(src => src.F1Codes.Contains("TT") ? "TT" : ""))
                  .ForMember(d => d.SocialSecurityWages, m => m.MapFrom(src => src.F1Wages + src.F1GovernmentPensionContribuition))
                  .ForMember(d => d.SocialSecurity, m => m.MapFrom(src => src.F1SocialSecurity))
                  .ForMember(d => d.MedicareWages, m => m.MapFrom(src => src.F1Medicare))
                  .ForMember(d => d.Medicare, m => m.MapFrom(src => src.F1MedicareTax))
                  .ForMember(d => d.SSTips, m => m.MapFrom(src => src.F1SocialSecurityTips))
                  .ForMember(d => d.UncollectedSSTaxTips, m => m.MapFrom(src => src.F1Codes.Contains("A") ? "A" : ""))
                  .ForMember(d => d.UncollectedMCTaxTips, m => m.MapFrom(src => src.F1Codes.Contains("B") ? "A" : ""))
                  .ForMember(d => d.EFileConfirmationNumber, m => m.MapFrom(src => src.EmployeeLocation.State == "PR" ? src.EFileConfirmationNumber : ""))
                
                  ;

            // A correction maps to the same report row type but overrides only the employee
            // identity, the serial flag and the e-file number. Identity comes from
            // CorrectEmployee, and every other member falls back to name matching.
            Mapper.CreateMap<W2C, W2ReportModel>()
                  .ForMember(d => d.EmployeeSocialSecurity, m => m.MapFrom(src => src.CorrectEmployee.SocialSecurity))
                  .ForMember(d => d.EmployeeName, m => m.MapFrom(src => src.CorrectEmployee.FullName))
                  .ForMember(d => d.SerialNumber, m => m.MapFrom(src => src.SF7IsConsecutive ? "C" : ""))
                  .ForMember(d => d.EFileConfirmationNumber, m => m.MapFrom(src => src.EmployeeLocation.State == "PR" ? src.EFileConfirmationNumber : ""))
                  ;
            // Produces the same columns as the W2 report row plus three more. W2Type is "" so
            // these rows can be told apart from W2C rows, which carry "X". EmployeeLocation
            // becomes "00" when State is "PR" and "01" for any other state. InactiveEmployee is
            // "X" only when Employee.Inactive is true. For example, F1Codes containing "X1" gives
            // Law324A "X1" and ExemptSalaryCodeA "Y".
            Mapper.CreateMap<W2, W2W2CReportModel>()
                  .ForMember(d => d.W2Type, m => m.MapFrom(src => ""))
                  .ForMember(d => d.EmployeeSocialSecurity, m => m.MapFrom(src => src.Employee.SocialSecurity))
                  .ForMember(d => d.EmployeeName, m => m.MapFrom(src => src.Employee.FullName))
                  .ForMember(d => d.EmployeeNumber, m => m.MapFrom(src => src.Employee.EmployeeNumber))
                  .ForMember(d => d.SerialNumber, m => m.MapFrom(src => src.SF7IsConsecutive ? "C" : ""))
                  .ForMember(d => d.HealthPlan, m => m.MapFrom(src => src.SF8IsHealthPlan ? "H" : ""))
                  .ForMember(d => d.CharityContribution, m => m.MapFrom(src => src.SF9IsCharityContribution ? "T" : ""))
                  .ForMember(d => d.Wages, m => m.MapFrom(src => src.F1Wages + src.F1GovernmentPensionContribuition))
                  .ForMember(d => d.Commissions, m => m.MapFrom(src => src.F1Commissions))
                  .ForMember(d => d.Allowances, m => m.MapFrom(src => src.F1Allowances))
                  .ForMember(d => d.Tips, m => m.MapFrom(src => src.F1TipsReported))
                  .ForMember(d => d.Total, m => m.MapFrom(src =>
                      (src.F1Wages + 
                       src.F1GovernmentPensionContribuition + 
                       src.F1Commissions + 
                       src.F1Allowances +
                       src.F1TipsReported + 
                       src.F1TaxableCodeU + 
                       src.F1TaxableCostIncurredByEmployee + 
                       src.F1IncomeForWhichTaxGreaterThanWage))
                  )
                  .ForMember(d => d.Reimbursement, m => m.MapFrom(src => src.F1NonTaxableCodeL))
                  .ForMember(d => d.Withholding, m => m.MapFrom(src => src.F2TotalFITW))
                  .ForMember(d => d.OtherRetirement, m => m.MapFrom(src => src.F1MandatoryPensionContribuition))
                  .ForMember(d => d.CODA401K, m => m.MapFrom(src => src.F1Codes))
                  .ForMember(d => d.Law324, m => m.MapFrom(src => src.F1Codes.Contains("AD") || src.F1Codes.Contains("ZZ") ? "AD" : ""))
                  .ForMember(d => d.ExemptSalaryCode, m => m.MapFrom(src => src.F1Codes.Contains("AD") || src.F1Codes.Contains("ZZ") ? "X" : ""))
                  .ForMember(d => d.Law324A, m => m.MapFrom(src => src.F1Codes.Contains("X1") ? "X1" : ""))
                  .ForMember(d => d.ExemptSalaryCodeA, m => m.MapFrom(src => src.F1Codes.Contains("X1") ? "Y" : ""))
                  .ForMember(d => d.Law324B, m => m.MapFrom(src => src.F1Codes.Contains("X2") ? "X2" : ""))
                  .ForMember(d => d.ExemptSalaryCodeB, m => m.MapFrom(src => src.F1Codes.Contains("X2") ? "Z" : ""))
                  .ForMember(d => d.SavingProgram, m => m.MapFrom(src => src.F1Codes.Contains("TT") ? "TT" : ""))
                  .ForMember(d => d.SocialSecurityWages, m => m.MapFrom(src => src.F1Wages + src.F1GovernmentPensionContribuition))
                  .ForMember(d => d.SocialSecurity, m => m.MapFrom(src => src.F1SocialSecurity))
                  .ForMember(d => d.MedicareWages, m => m.MapFrom(src => src.F1Medicare))
                  .ForMember(d => d.Medicare, m => m.MapFrom(src => src.F1MedicareTax))
                  .ForMember(d => d.SSTips, m => m.MapFrom(src => src.F1SocialSecurityTips))
                  .ForMember(d => d.UncollectedSSTaxTips, m => m.MapFrom(src => src.F1Codes.Contains("A") ? "A" : ""))
                  .ForMember(d => d.UncollectedMCTaxTips, m => m.MapFrom(src => src.F1Codes.Contains("B") ? "A" : ""))
                  .ForMember(d => d.EmployeeLocation, m => m.MapFrom(src => src.EmployeeLocation.State == "PR" ? "00" :"01"))
                  .ForMember(d => d.InactiveEmployee, m => m.MapFrom(src => src.Employee.Inactive == true ? "X" : ""))
                  .ForMember(d => d.EFileConfirmationNumber, m => m.MapFrom(src => src.EmployeeLocation.State == "PR" ? src.EFileConfirmationNumber : ""))
                ;

            // Mirrors the W2 version of this row for corrections, with W2Type "X" and name, number
            // and social security taken from CorrectEmployee. The amount columns, the code tests
            // and the "PR" rules match the W2 map. The exempt-code members are listed in a
            // different order here, which has no effect because each member is set independently.
            Mapper.CreateMap<W2C, W2W2CReportModel>()
                .ForMember(d => d.W2Type, m => m.MapFrom(src => "X"))
                .ForMember(d => d.EmployeeSocialSecurity, m => m.MapFrom(src => src.CorrectEmployee.SocialSecurity))
                .ForMember(d => d.EmployeeName, m => m.MapFrom(src => src.CorrectEmployee.FullName))
                .ForMember(d => d.EmployeeNumber, m => m.MapFrom(src => src.CorrectEmployee.EmployeeNumber))
                .ForMember(d => d.SerialNumber, m => m.MapFrom(src => src.SF7IsConsecutive ? "C" : ""))
                .ForMember(d => d.HealthPlan, m => m.MapFrom(src => src.SF8IsHealthPlan ? "H" : ""))
                .ForMember(d => d.CharityContribution, m => m.MapFrom(src => src.SF9IsCharityContribution ? "T" : ""))
                .ForMember(d => d.Wages, m => m.MapFrom(src => src.F1Wages + src.F1GovernmentPensionContribuition))
                .ForMember(d => d.Commissions, m => m.MapFrom(src => src.F1Commissions))
                .ForMember(d => d.Allowances, m => m.MapFrom(src => src.F1Allowances))
                .ForMember(d => d.Tips, m => m.MapFrom(src => src.F1TipsReported))
                .ForMember(d => d.Total, m => m.MapFrom(src => 
                    (src.F1Wages + 
                     src.F1GovernmentPensionContribuition + 
                     src.F1Commissions + 
                     src.F1Allowances + 
                     src.F1TipsReported + 
                     src.F1TaxableCodeU + 
                     src.F1TaxableCostIncurredByEmployee + 
                     src.F1IncomeForWhichTaxGreaterThanWage))
                )
                .ForMember(d => d.Reimbursement, m => m.MapFrom(src => src.F1NonTaxableCodeL))
                .ForMember(d => d.Withholding, m => m.MapFrom(src => src.F2TotalFITW))
                .ForMember(d => d.OtherRetirement, m => m.MapFrom(src => src.F1MandatoryPensionContribuition))
                .ForMember(d => d.CODA401K, m => m.MapFrom(src => src.F1Codes))
                .ForMember(d => d.Law324, m => m.MapFrom(src => src.F1Codes.Contains("AD") || src.F1Codes.Contains("ZZ") ? "AD" : ""))
                .ForMember(d => d.ExemptSalaryCode, m => m.MapFrom(src => src.F1Codes.Contains("AD") || src.F1Codes.Contains("ZZ") ? "X" : ""))
                .ForMember(d => d.ExemptSalaryCodeA, m => m.MapFrom(src => src.F1Codes.Contains("X1") ? "Y" : ""))
                .ForMember(d => d.ExemptSalaryCodeB, m => m.MapFrom(src => src.F1Codes.Contains("X2") ? "Z" : ""))
                .ForMember(d => d.Law324A, m => m.MapFrom(src => src.F1Codes.Contains("X1") ? "X1" : ""))
                .ForMember(d => d.Law324B, m => m.MapFrom(src => src.F1Codes.Contains("X2") ? "X2" : ""))
                .ForMember(d => d.SavingProgram, m => m.MapFrom(src => src.F1Codes.Contains("TT") ? "TT" : ""))
                .ForMember(d => d.SocialSecurityWages, m => m.MapFrom(src => src.F1Wages + src.F1GovernmentPensionContribuition))
                .ForMember(d => d.SocialSecurity, m => m.MapFrom(src => src.F1SocialSecurity))
                .ForMember(d => d.MedicareWages, m => m.MapFrom(src => src.F1Medicare))
                .ForMember(d => d.Medicare, m => m.MapFrom(src => src.F1MedicareTax))
                .ForMember(d => d.SSTips, m => m.MapFrom(src => src.F1SocialSecurityTips))
                .ForMember(d => d.UncollectedSSTaxTips, m => m.MapFrom(src => src.F1Codes.Contains("A") ? "A" : ""))
                .ForMember(d => d.UncollectedMCTaxTips, m => m.MapFrom(src => src.F1Codes.Contains("B") ? "A" : ""))
                .ForMember(d => d.EmployeeLocation, m => m.MapFrom(src => src.EmployeeLocation.State == "PR" ? "00" : "01"))
                .ForMember(d => d.InactiveEmployee, m => m.MapFrom(src => src.Employee.Inactive == true ? "X" : ""))
                .ForMember(d => d.EFileConfirmationNumber, m => m.MapFrom(src => src.EmployeeLocation.State == "PR" ? src.EFileConfirmationNumber : ""));

            // The W2C PDF model is filled by name matching only.
            Mapper.CreateMap<W2C, W2CPdf>();
                  

            // Unlike the report rows, H499R3Pdf takes F1Wages without the pension contribution and
            // takes Total straight from F1TotalIncome instead of adding the parts. ExemptSalaries
            // tests "AD" first, so codes holding both "AD" and "ZZ" yield "AD", and "ZZ" is used
            // only when "AD" is absent. NumberOfW2S comes from TotalNumberOfForms.
            Mapper.CreateMap<W2, H499R3Pdf>()
                  .ForMember(d => d.Wages, m => m.MapFrom(src => src.F1Wages))
                  .ForMember(d => d.Commissions, m => m.MapFrom(src => src.F1Commissions))
                  .ForMember(d => d.Allowances, m => m.MapFrom(src => src.F1Allowances))
                  .ForMember(d => d.Tips, m => m.MapFrom(src => src.F1TipsReported))
                  .ForMember(d => d.Total, m => m.MapFrom(src => src.F1TotalIncome))
                  .ForMember(d => d.Reimbursement, m => m.MapFrom(src => src.F1NonTaxableCodeL))
                  .ForMember(d => d.Withholding, m => m.MapFrom(src => src.F2TotalFITW))
                  .ForMember(d => d.Retirement, m => m.MapFrom(src => src.F1MandatoryPensionContribuition))
                  .ForMember(d => d.Coda, m => m.MapFrom(src => src.F1Codes))
                  .ForMember(d => d.ExemptSalaries, m => m.MapFrom(src => src.F1Codes.Contains("AD") ? "AD" : src.F1Codes.Contains("ZZ") ? "ZZ" : ""))
                  .ForMember(d => d.SavingsProgram, m => m.MapFrom(src => src.F1Codes.Contains("TT") ? "TT" : ""))
                  .ForMember(d => d.NumberOfW2S, m => m.MapFrom(src => src.TotalNumberOfForms))
                  ;
            // Applies the same H499R3Pdf amount rules to a W2C, reading the W2C's own F1 fields.
            Mapper.CreateMap<W2C, H499R3Pdf>()
                  .ForMember(d => d.Wages, m => m.MapFrom(src => src.F1Wages))
                  .ForMember(d => d.Commissions, m => m.MapFrom(src => src.F1Commissions))
                  .ForMember(d => d.Allowances, m => m.MapFrom(src => src.F1Allowances))
                  .ForMember(d => d.Tips, m => m.MapFrom(src => src.F1TipsReported))
                  .ForMember(d => d.Total, m => m.MapFrom(src => src.F1TotalIncome))
                  .ForMember(d => d.Reimbursement, m => m.MapFrom(src => src.F1NonTaxableCodeL))
                  .ForMember(d => d.Withholding, m => m.MapFrom(src => src.F2TotalFITW))
                  .ForMember(d => d.Retirement, m => m.MapFrom(src => src.F1MandatoryPensionContribuition))
                  .ForMember(d => d.Coda, m => m.MapFrom(src => src.F1Codes))
                  .ForMember(d => d.ExemptSalaries, m => m.MapFrom(src => src.F1Codes.Contains("AD") ? "AD" : src.F1Codes.Contains("ZZ") ? "ZZ" : ""))
                  .ForMember(d => d.SavingsProgram, m => m.MapFrom(src => src.F1Codes.Contains("TT") ? "TT" : ""))
                  .ForMember(d => d.NumberOfW2S, m => m.MapFrom(src => src.TotalNumberOfForms))
                  ;

            // Fills the employer part of H499R3Pdf, which is combined with the amounts mapped from
            // a W2 or W2C. CityStateZip is built as "city, state zip", so city "C", state "S" and
            // zip "Z" give "C, S Z", and a null part leaves an empty slot around the fixed
            // separators. The physical address fields are filled from the mailing address data,
            // the same source as EmployerAddress1. CeaseOperationsDate is read through the EIT
            // return path.
            Mapper.CreateMap<Company, H499R3Pdf>()
                  .ForMember(d => d.ContactName, m => m.MapFrom(src => src.Contact.CompanyContactNameData))
                  .ForMember(d => d.ContactTitle, m => m.MapFrom(src => src.Contact.CompanyContactTitleData))
                  .ForMember(d => d.EmployerEIN, m => m.MapFrom(src => src.EIN))
                  .ForMember(d => d.EmployerPhone, m => m.MapFrom(src => src.Contact.CompanyContactPhoneNumberData))
                  .ForMember(d => d.EmployerName, m => m.MapFrom(src => src.Name))
                  .ForMember(d => d.FirstOperationDate, m => m.MapFrom(src => src.Contact.CompanyContactFirstOperationDateData))
                  .ForMember(d => d.CeaseOperationsDate, m => m.MapFrom(src => src.EIT.Return.CapitalGainsReferendum.CapitalGainsReferendumPersonalEffectsCeaseOperationsDateData))
                  .ForMember(d => d.EmployerAddress1, m => m.MapFrom(src => src.Mailing.CompanyMailingAddressData))
                  .ForMember(d => d.EmployerAddress2, m => m.MapFrom(src => src.Mailing.CompanyMailingUrbanizacionData))
                  .ForMember(d => d.EmployerCityStateZip, m => m.MapFrom(src => $"{src.Mailing.CompanyMailingCityData}, {src.Mailing.CompanyMailingStateData} {src.Mailing.CompanyMailingZipCodeData}"))
                  .ForMember(d => d.EmployerPhysicalAddress, m => m.MapFrom(src => src.Mailing.CompanyMailingAddressData))
                  .ForMember(d => d.EmployerPhysicalCityStateZip, m => m.MapFrom(src => $"{src.Mailing.CompanyMailingCityData}, {src.Mailing.CompanyMailingStateData} {src.Mailing.CompanyMailingZipCodeData}"))

                  ;

            // W3Pdf carries F1Wages alone as both Wages and SocialSecurityWages, without the
            // pension contribution added in the report rows. Total comes from F1TotalIncome.
            // Uncollected tip flags are "A" when F1Codes contains "A" and "B" when it contains
            // "B".
            Mapper.CreateMap<W2, W3Pdf>()
                  .ForMember(d => d.Wages, m => m.MapFrom(src => src.F1Wages))
                  .ForMember(d => d.Commissions, m => m.MapFrom(src => src.F1Commissions))
                  .ForMember(d => d.Allowances, m => m.MapFrom(src => src.F1Allowances))
                  .ForMember(d => d.Tips, m => m.MapFrom(src => src.F1TipsReported))
                  .ForMember(d => d.Total, m => m.MapFrom(src => src.F1TotalIncome))
                  .ForMember(d => d.Reimbursement, m => m.MapFrom(src => src.F1NonTaxableCodeL))
                  .ForMember(d => d.Withholding, m => m.MapFrom(src => src.F2TotalFITW))
                  .ForMember(d => d.Retirement, m => m.MapFrom(src => src.F1MandatoryPensionContribuition))
                  .ForMember(d => d.Coda, m => m.MapFrom(src => src.F1Codes))
                  .ForMember(d => d.SocialSecurityWages, m => m.MapFrom(src => src.F1Wages))
                  .ForMember(d => d.SSWithholding, m => m.MapFrom(src => src.F1SocialSecurity))
                  .ForMember(d => d.MedicareWages, m => m.MapFrom(src => src.F1Medicare))
                  .ForMember(d => d.MCWithheld, m => m.MapFrom(src => src.F1MedicareTax))
                  .ForMember(d => d.SocialSecurityTips, m => m.MapFrom(src => src.F1SocialSecurityTips))
                  .ForMember(d => d.UncollectedSSTips, m => m.MapFrom(src => src.F1Codes.Contains("A") ? "A" : ""))
                  .ForMember(d => d.UncollectedMCTips, m => m.MapFrom(src => src.F1Codes.Contains("B") ? "B" : ""))
                  .ForMember(d => d.NumberOfW2, m => m.MapFrom(src => src.TotalNumberOfForms))
                  ;

            // Each W3C amount has three columns. The O suffix reads src.O, the C suffix reads the
            // W2C itself, and the D suffix reads src.D. The code tests for "A" and "B" are
            // likewise applied separately to each of the three F1Codes values.
            Mapper.CreateMap<W2C, W3CPdf>()
                  .ForMember(d => d.SSWagesO, m => m.MapFrom(src => src.O.F1Wages))
                  .ForMember(d => d.SSWagesC, m => m.MapFrom(src => src.F1Wages))
                  .ForMember(d => d.SSWagesD, m => m.MapFrom(src => src.D.F1Wages))
                  .ForMember(d => d.SSWithholdingO, m => m.MapFrom(src => src.O.F1SocialSecurity))
                  .ForMember(d => d.SSWithholdingC, m => m.MapFrom(src => src.F1SocialSecurity))
                  .ForMember(d => d.SSWithholdingD, m => m.MapFrom(src => src.D.F1SocialSecurity))
                  .ForMember(d => d.MedicareWagesO, m => m.MapFrom(src => src.O.F1Medicare))
                  .ForMember(d => d.MedicareWagesC, m => m.MapFrom(src => src.F1Medicare))
                  .ForMember(d => d.MedicareWagesD, m => m.MapFrom(src => src.D.F1Medicare))
                  .ForMember(d => d.MCWithheldO, m => m.MapFrom(src => src.O.F1MedicareTax))
                  .ForMember(d => d.MCWithheldC, m => m.MapFrom(src => src.F1MedicareTax))
                  .ForMember(d => d.MCWithheldD, m => m.MapFrom(src => src.D.F1MedicareTax))
                  .ForMember(d => d.SocialSecurityTipsO, m => m.MapFrom(src => src.O.F1SocialSecurityTips))
                  .ForMember(d => d.SocialSecurityTipsC, m => m.MapFrom(src => src.F1SocialSecurityTips))
                  .ForMember(d => d.SocialSecurityTipsD, m => m.MapFrom(src => src.D.F1SocialSecurityTips))
                  .ForMember(d => d.UncollectedSSTipsO, m => m.MapFrom(src => src.O.F1Codes.Contains("A") ? "A" : ""))
                  .ForMember(d => d.UncollectedSSTipsC, m => m.MapFrom(src => src.F1Codes.Contains("A") ? "A" : ""))
                  .ForMember(d => d.UncollectedSSTipsD, m => m.MapFrom(src => src.D.F1Codes.Contains("A") ? "A" : ""))
                  .ForMember(d => d.UncollectedMCTipsO, m => m.MapFrom(src => src.O.F1Codes.Contains("B") ? "B" : ""))
                  .ForMember(d => d.UncollectedMCTipsC, m => m.MapFrom(src => src.F1Codes.Contains("B") ? "B" : ""))
                  .ForMember(d => d.UncollectedMCTipsD, m => m.MapFrom(src => src.D.F1Codes.Contains("B") ? "B" : ""))
                  .ForMember(d => d.NumberOfW2, m => m.MapFrom(src => src.TotalNumberOfForms))
                  ;
            // Fills the employer and contact part of W3Pdf. This includes OtherEIN, the fax and
            // email, and the two third-party indicators.
            Mapper.CreateMap<Company, W3Pdf>()
                  .ForMember(d => d.ContactName, m => m.MapFrom(src => src.Contact.CompanyContactNameData))
                  .ForMember(d => d.ContactTitle, m => m.MapFrom(src => src.Contact.CompanyContactTitleData))
                  .ForMember(d => d.EmployerEIN, m => m.MapFrom(src => src.EIN))
                  .ForMember(d => d.EmployerOtherEin, m => m.MapFrom(src => src.OtherEIN))
                  .ForMember(d => d.ContactPhone, m => m.MapFrom(src => src.Contact.CompanyContactPhoneNumberData))
                  .ForMember(d => d.ContactFax, m => m.MapFrom(src => src.Contact.CompanyContactFaxNumberData))
                  .ForMember(d => d.ContactEmail, m => m.MapFrom(src => src.Contact.CompanyContactEmailAddressData))
                  .ForMember(d => d.EmployerName, m => m.MapFrom(src => src.Name))
                  .ForMember(d => d.KindOfPayer, m => m.MapFrom(src => src.Contact.CompanyContactThirdPartyPlusIndicatorData))
                  .ForMember(d => d.ThirdPartySickIndicator, m => m.MapFrom(src => src.Contact.CompanyContactThirdPartySickIndicatorData))
                  .ForMember(d => d.EmployerAddress1, m => m.MapFrom(src => src.Mailing.CompanyMailingAddressData))
                  .ForMember(d => d.EmployerAddress2, m => m.MapFrom(src => src.Mailing.CompanyMailingUrbanizacionData))
                  .ForMember(d => d.EmployerCityStateZip, m => m.MapFrom(src => $"{src.Mailing.CompanyMailingCityData}, {src.Mailing.CompanyMailingStateData} {src.Mailing.CompanyMailingZipCodeData}"))

                  ;

            // Same employer mapping as for W3Pdf, except that OtherEIN is not mapped explicitly.
            // EmployerOtherEin on W3CPdf, if it exists, is therefore left to name matching.
            Mapper.CreateMap<Company, W3CPdf>()
                  .ForMember(d => d.ContactName, m => m.MapFrom(src => src.Contact.CompanyContactNameData))
                  .ForMember(d => d.ContactTitle, m => m.MapFrom(src => src.Contact.CompanyContactTitleData))
                  .ForMember(d => d.EmployerEIN, m => m.MapFrom(src => src.EIN))
                  .ForMember(d => d.ContactPhone, m => m.MapFrom(src => src.Contact.CompanyContactPhoneNumberData))
                  .ForMember(d => d.ContactFax, m => m.MapFrom(src => src.Contact.CompanyContactFaxNumberData))
                  .ForMember(d => d.ContactEmail, m => m.MapFrom(src => src.Contact.CompanyContactEmailAddressData))
                  .ForMember(d => d.EmployerName, m => m.MapFrom(src => src.Name))
                  .ForMember(d => d.KindOfPayer, m => m.MapFrom(src => src.Contact.CompanyContactThirdPartyPlusIndicatorData))
                  .ForMember(d => d.ThirdPartySickIndicator, m => m.MapFrom(src => src.Contact.CompanyContactThirdPartySickIndicatorData))
                  .ForMember(d => d.EmployerAddress1, m => m.MapFrom(src => src.Mailing.CompanyMailingAddressData))
                  .ForMember(d => d.EmployerAddress2, m => m.MapFrom(src => src.Mailing.CompanyMailingUrbanizacionData))
                  .ForMember(d => d.EmployerCityStateZip, m => m.MapFrom(src => $"{src.Mailing.CompanyMailingCityData}, {src.Mailing.CompanyMailingStateData} {src.Mailing.CompanyMailingZipCodeData}"))

                  ;
  }
    }
}
