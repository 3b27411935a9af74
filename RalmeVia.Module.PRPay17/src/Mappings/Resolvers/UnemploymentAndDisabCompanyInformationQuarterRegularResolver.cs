/*
 * Copies the regular unemployment and disability settings from the company's quarterly
 * PRLaborDepartment data into a new RegularUnemploymentDisability. The copied values are the
 * account number, three percentages, the private plan flag and the policy number.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class UnemploymentAndDisabCompanyInformationQuarterRegularResolver : ValueResolver<Company, RegularUnemploymentDisability> {

        protected override RegularUnemploymentDisability ResolveCore(Company source) {

            // Created first, so a company without regular data still maps to an instance with
            // default values rather than null.
            var regularUnemploymentDisability = new RegularUnemploymentDisability();

            // QuarterlyInformation and PRLaborDepartment must both be set, since either being null
            // throws here before the null check runs.
            if (source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability != null) {
                regularUnemploymentDisability.AccountNo = source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.AccountNo;
                regularUnemploymentDisability.DisabilityPercentage = source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage;
                regularUnemploymentDisability.HasPrivateDisabilityPlan = source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.HasPrivateDisabilityPlan;
                regularUnemploymentDisability.InsurancePolicyNo = source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.InsurancePolicyNo;
                regularUnemploymentDisability.SpecialAssessmentPercentage = source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.SpecialAssessmentPercentage;
                regularUnemploymentDisability.UnemploymentPercentage = source.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.UnemploymentPercentage;
            }
            
            // The returned object is separate from the stored one, so changes to it do not reach
            // the company's quarterly data.
            return regularUnemploymentDisability;
        }
    }
}
