/*
 * Copies the agriculture unemployment and disability settings from the company's quarterly
 * PRLaborDepartment data into a new object, three fields in all.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class UnemploymentAndDisabCompanyInformationQuarterAgricultureResolver : ValueResolver<Company, AgricultureUnemploymentDisability> {

        protected override AgricultureUnemploymentDisability ResolveCore(Company source) {

            // Created up front, so a company without agriculture data still maps to an instance
            // with default values instead of null.
            var agricultureUnemploymentDisability = new AgricultureUnemploymentDisability();

            // QuarterlyInformation and PRLaborDepartment are not checked, so both must be set or
            // this line throws.
            if (source.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability != null) {
                // Only AccountNo, SpecialAssessmentPercentage and UnemploymentPercentage are
                // carried over.
                agricultureUnemploymentDisability.AccountNo = source.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability.AccountNo;
                agricultureUnemploymentDisability.SpecialAssessmentPercentage = source.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability.SpecialAssessmentPercentage;
                agricultureUnemploymentDisability.UnemploymentPercentage = source.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability.UnemploymentPercentage;
            }
            
            return agricultureUnemploymentDisability;
        }
    }
}
