/*
 * Registers AutoMapper type maps for imported company data in AutoMapper's static, process-wide
 * configuration, grouped into addresses and contacts, quarterly filings, annual information,
 * settings, employees, contractors and payroll. Config takes no input and returns nothing. Its
 * only effect is that later Mapper.Map calls for these source and destination pairs find a map. It
 * has to run before any such call, because a pair with no registered map cannot be mapped. Most
 * pairs copy members by matching names, and only the AnnualInformation and Payroll maps leave
 * members out.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Mappings
{
    /// <summary>
    /// Holds no state of its own; everything it sets up lives in AutoMapper's static Mapper.
    /// </summary>
    public class PRPayNextImportMapping
    {
        public static void Config()
        {
            #region Import

            #region Other

            // With maps registered for member types such as Address and the company contacts,
            // AutoMapper maps those members through their own maps when it maps a parent object
            // that holds them.
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.Address, Address>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.Preparer, Preparer>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.ConversionTemplate, ConversionTemplate>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Enums.PreferredMethodOfProblemNotification, PreferredMethodOfProblemNotification>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.PINS, PINS>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.Address, Address>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.CompanyBusinessUnit, CompanyBusinessUnit>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.CompanyContact, CompanyContact>();

            #endregion

            #region QuarterlyInformation

            // One pair is registered for each quarterly department type, followed by the
            // QuarterlyInformation pair itself; members are copied by matching name.
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.QuarterRegularUnemploymentDisability, QuarterRegularUnemploymentDisability>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.QuarterAgricultureUnemploymentDisability, QuarterAgricultureUnemploymentDisability>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.QuarterChauffeurInsurance, QuarterChauffeurInsurance>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.QuarterPRLaborDepartment, QuarterPRLaborDepartment>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.QuarterPRTreasuryDepartment, QuarterPRTreasuryDepartment>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.QuarterIRSDepartment, QuarterIRSDepartment>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.QuarterlyInformation, QuarterlyInformation>();

            #endregion

            #region AnnualInformation

            // Ignore tells AutoMapper not to assign ChristmasBonus, W2CompanyInfo or
            // InformativeReturns. On a Map into an existing object those members keep their
            // current values, and on a Map into a new object they stay at their defaults.
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.AnnualInformation, AnnualInformation>()
                .ForMember(dest => dest.ChristmasBonus, opt => { opt.Ignore(); })
                .ForMember(dest => dest.W2CompanyInfo, opt => { opt.Ignore(); })
                .ForMember(dest => dest.InformativeReturns, opt => { opt.Ignore(); })
                .ForMember(dest => dest.W2CompanyInfo, opt => { opt.Ignore(); })
                ;

            #endregion

            #region Settings

            // The settings pairs map each entity type to itself, so Mapper.Map can copy one
            // instance's members onto another instance of the same type.
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.CompanyPreferences, RalmeVia.Module.PRPay22.Data.Entities.CompanyPreferences>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.QuarterlyLockStatus, RalmeVia.Module.PRPay22.Data.Entities.QuarterlyLockStatus>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.AuthorizedThirdParty, RalmeVia.Module.PRPay22.Data.Entities.AuthorizedThirdParty>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.AnnualPRTreasuryDepartment, RalmeVia.Module.PRPay22.Data.Entities.AnnualPRTreasuryDepartment>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.AnnualIRSDepartment, RalmeVia.Module.PRPay22.Data.Entities.AnnualIRSDepartment>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.CompanyPayroll, CompanyPayroll>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.ReportsOverviewPreferences, ReportsOverviewPreferences>();

            #endregion

            #region Employee

            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.Company, Company>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.Employee, Employee>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.EmployeeChauffeur, EmployeeChauffeur>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.EmployeeW2PR, EmployeeW2PR>();

            #endregion

            #region Contractor

            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Enums.ContractorType, ContractorType>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.Contractor, Contractor>();

            #endregion

            #region Payroll

            // The payroll parts (taxable, non-taxable, deductions and informational amounts) are
            // registered next to Payroll itself.
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.PayrollTaxable, PayrollTaxable>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.PayrollNonTaxable, PayrollNonTaxable>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.PayrollDeductions, PayrollDeductions>();
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.PayrollInformational, PayrollInformational>();
            // Id is ignored, so mapping onto an existing Payroll keeps that record's Id, and
            // mapping into a new Payroll leaves Id at its default instead of copying the source's
            // Id.
            AutoMapper.Mapper.CreateMap<RalmeVia.Module.PRPay22.Data.Entities.Payroll, Payroll>()
                .ForMember(dest => dest.Id, opt => { opt.Ignore(); });

            #endregion

            #endregion
        }
    }
}
