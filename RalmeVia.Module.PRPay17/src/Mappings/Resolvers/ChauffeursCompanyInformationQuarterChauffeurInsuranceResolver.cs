/*
 * Picks the chauffeur insurance out of a company's quarterly PRLaborDepartment data for
 * AutoMapper, and yields null when that department is absent.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class ChauffeursCompanyInformationQuarterChauffeurInsuranceResolver : ValueResolver<Company, QuarterChauffeurInsurance> {

        protected override QuarterChauffeurInsurance ResolveCore(Company source) {
            // Only PRLaborDepartment is checked, so QuarterlyInformation itself must be set or
            // this line throws.
            if (source.QuarterlyInformation.PRLaborDepartment != null) 
                return source.QuarterlyInformation.PRLaborDepartment.ChauffeurInsurance;
            else 
                return null;
        }
    }
}
