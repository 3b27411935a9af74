/*
 * Builds a new agriculture unemployment and disability record and copies three values into it from
 * the company's quarterly labor department record.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class UnemploymentAndDisabCompanyInformationQuarterAgricultureResolver : ValueResolver<Company, AgricultureUnemploymentDisability>
    {
        protected override AgricultureUnemploymentDisability ResolveCore(Company source)
        {
            // Created before the check, so a missing source record still yields an empty object
            // rather than null.
            var r = new AgricultureUnemploymentDisability();
            if (source.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability != null)
            {
                // Only the account number and the two percentages are copied; every other member
                // of the new record keeps its default.
                r.AccountNo = source.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability.AccountNo;
                r.SpecialAssessmentPercentage = source.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability.SpecialAssessmentPercentage;
                r.UnemploymentPercentage = source.QuarterlyInformation.PRLaborDepartment.AgricultureUnemploymentDisability.UnemploymentPercentage;
            }

            return r;
        }
    }
}
