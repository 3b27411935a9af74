/*
 * Picks a company's quarterly chauffeur insurance record for an AutoMapper member, reading it
 * through the quarter's labor department record.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class ChauffeursCompanyInformationQuarterChauffeurInsuranceResolver : ValueResolver<Company, QuarterChauffeurInsurance>
    {
        protected override QuarterChauffeurInsurance ResolveCore(Company source)
        {
            // A quarter with no labor department record yields null rather than an exception.
            if (source.QuarterlyInformation.PRLaborDepartment != null)
            {
                return source.QuarterlyInformation.PRLaborDepartment.ChauffeurInsurance;
            }
            
            return null;                      
        }
    }
}
