/*
 * Registers AutoMapper maps from the PRPay16 entity and enum types to the same-named PRPay17
 * types, so that records read through the older module can be copied into the newer module's
 * entities. Config writes every pair into AutoMapper's static, process-wide configuration, grouped
 * under the existing step comments. It has to run before any Mapper.Map call between these pairs,
 * because those calls look up their map in that shared configuration. Members are matched by name,
 * except that AnnualInformation skips ChristmasBonus, W2CompanyInfo and InformativeReturns, and
 * Payroll skips Id; skipped members keep whatever the destination object already holds.
 */
using AutoMapper;

namespace RalmeVia.Module.PRPay17.Mappings
{
    /// <summary>
    /// Holds no state of its own; its only member acts on AutoMapper's static Mapper.
    /// </summary>
    public class PRPayNextImportMapping
    {
        /// <summary>
        /// Each CreateMap call adds one source-to-destination pair, and a Mapper.Map call for a
        /// pair that was never registered fails at run time. A PRPay17 type that must receive
        /// imported data therefore needs a line here.
        /// </summary>
        public static void Config()
        {
            //Step 2.1.2 Mappings
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.Address, RalmeVia.Module.PRPay17.Data.Entities.Address>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.Preparer, RalmeVia.Module.PRPay17.Data.Entities.Preparer>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.ConversionTemplate, RalmeVia.Module.PRPay17.Data.Entities.ConversionTemplate>();
            // The enum pair is registered in the same way as the entity pairs, so values of this
            // enum can be mapped from the PRPay16 enum type to the PRPay17 one.
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Enums.PreferredMethodOfProblemNotification, RalmeVia.Module.PRPay17.Data.Enums.PreferredMethodOfProblemNotification>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.PINS, RalmeVia.Module.PRPay17.Data.Entities.PINS>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.Address, RalmeVia.Module.PRPay17.Data.Entities.Address>();
            // CompanyBusinessUnit closes step 2.1.2, and no member-level options are set for any
            // pair in this step.
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.CompanyBusinessUnit, RalmeVia.Module.PRPay17.Data.Entities.CompanyBusinessUnit>();

            //Step 2.1.3 Mappings
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.CompanyContact, RalmeVia.Module.PRPay17.Data.Entities.CompanyContact>();

            //Step 2.1.4 Mappings
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.QuarterRegularUnemploymentDisability, RalmeVia.Module.PRPay17.Data.Entities.QuarterRegularUnemploymentDisability>();
            // The quarterly department pairs in this step have no Ignore options, so every member
            // that has a matching name is copied.
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.QuarterAgricultureUnemploymentDisability, RalmeVia.Module.PRPay17.Data.Entities.QuarterAgricultureUnemploymentDisability>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.QuarterChauffeurInsurance, RalmeVia.Module.PRPay17.Data.Entities.QuarterChauffeurInsurance>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.QuarterPRLaborDepartment, RalmeVia.Module.PRPay17.Data.Entities.QuarterPRLaborDepartment>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.QuarterPRTreasuryDepartment, RalmeVia.Module.PRPay17.Data.Entities.QuarterPRTreasuryDepartment>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.QuarterIRSDepartment, RalmeVia.Module.PRPay17.Data.Entities.QuarterIRSDepartment>();
            // QuarterlyInformation is registered in the same step as the quarterly department
            // types listed above it.
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.QuarterlyInformation, RalmeVia.Module.PRPay17.Data.Entities.QuarterlyInformation>();

            //Step 2.1.5 Mappings
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.AnnualInformation, Data.Entities.AnnualInformation>()
                .ForMember(dest => dest.ChristmasBonus, opt => opt.Ignore())
                .ForMember(dest => dest.W2CompanyInfo, opt => opt.Ignore())
                .ForMember(dest => dest.InformativeReturns, opt => opt.Ignore())
                .ForMember(dest => dest.W2CompanyInfo, opt => opt.Ignore());

            //Step 2.1.6 Mappings
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.CompanyPreferences, RalmeVia.Module.PRPay17.Data.Entities.CompanyPreferences>();

            //Step 2.1.7 Mappings
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.QuarterlyLockStatus, RalmeVia.Module.PRPay17.Data.Entities.QuarterlyLockStatus>();
            // Lock status, third-party, annual department, payroll and report preference types all
            // use the plain by-name map.
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.AuthorizedThirdParty, RalmeVia.Module.PRPay17.Data.Entities.AuthorizedThirdParty>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.AnnualPRTreasuryDepartment, RalmeVia.Module.PRPay17.Data.Entities.AnnualPRTreasuryDepartment>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.AnnualIRSDepartment, RalmeVia.Module.PRPay17.Data.Entities.AnnualIRSDepartment>();
            // CompanyPayroll is mapped as its own pair. This lets its values be mapped on their
            // own, or wherever a mapped type carries them as members.
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.CompanyPayroll, RalmeVia.Module.PRPay17.Data.Entities.CompanyPayroll>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.ReportsOverviewPreferences, RalmeVia.Module.PRPay17.Data.Entities.ReportsOverviewPreferences>();

            //Step 2.1.8 Mappings
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.Company, RalmeVia.Module.PRPay17.Data.Entities.Company>();

            //Step 2.1.9 Mappings
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.Employee, RalmeVia.Module.PRPay17.Data.Entities.Employee>();
            // EmployeeChauffeur and EmployeeW2PR get separate pairs next to Employee in step
            // 2.1.9.
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.EmployeeChauffeur, RalmeVia.Module.PRPay17.Data.Entities.EmployeeChauffeur>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.EmployeeW2PR, RalmeVia.Module.PRPay17.Data.Entities.EmployeeW2PR>();

            //Step 2.1.10 Mappings
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Enums.ContractorType, RalmeVia.Module.PRPay17.Data.Enums.ContractorType>();
            // The ContractorType enum pair is registered just before the Contractor entity pair.
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.Contractor, RalmeVia.Module.PRPay17.Data.Entities.Contractor>();

            //Step 2.1.11 Mappings
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.PayrollTaxable, RalmeVia.Module.PRPay17.Data.Entities.PayrollTaxable>();
            // The payroll part types are registered in the same step as Payroll itself.
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.PayrollNonTaxable, RalmeVia.Module.PRPay17.Data.Entities.PayrollNonTaxable>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.PayrollDeductions, RalmeVia.Module.PRPay17.Data.Entities.PayrollDeductions>();
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.PayrollInformational, RalmeVia.Module.PRPay17.Data.Entities.PayrollInformational>();
            // Id is skipped, so a mapped Payroll keeps the destination's own Id and does not take
            // the PRPay16 value; every other member is copied by name.
            Mapper.CreateMap<RalmeVia.Module.PRPay16.Data.Entities.Payroll, Data.Entities.Payroll>().ForMember(dest => dest.Id, opt => opt.Ignore());


        }
    }
}
