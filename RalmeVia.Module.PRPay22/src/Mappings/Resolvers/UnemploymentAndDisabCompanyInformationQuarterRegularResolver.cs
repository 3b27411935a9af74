/*
 * Builds a new regular unemployment and disability record from the company's quarterly labor
 * department record and copies six values across one by one. A missing source record still yields
 * an empty object rather than null, so the mapped member always has an object to fill.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class UnemploymentAndDisabCompanyInformationQuarterRegularResolver : ValueResolver<Company, RegularUnemploymentDisability>
    {
        protected override RegularUnemploymentDisability ResolveCore(Company source)
        {
            // Made before the null check, so it is returned with default values when the source
            // record is null.
            var r = new RegularUnemploymentDisability();
            if (source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability != null)
            {
                // Each value is copied separately from the same source record, so a member added
                // to this type keeps its default unless it is copied here too.
                r.AccountNo = source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.AccountNo;
                r.DisabilityPercentage = source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage;
                r.HasPrivateDisabilityPlan = source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.HasPrivateDisabilityPlan;
                r.InsurancePolicyNo = source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.InsurancePolicyNo;
                r.SpecialAssessmentPercentage = source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.SpecialAssessmentPercentage;
                r.UnemploymentPercentage = source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.UnemploymentPercentage;
            }

            return r;
        }
    }
}
