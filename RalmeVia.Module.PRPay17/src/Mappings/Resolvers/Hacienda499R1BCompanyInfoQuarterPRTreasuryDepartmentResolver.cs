/*
 * Hands AutoMapper the same PRTreasuryDepartment object that the company holds, and throws if
 * QuarterlyInformation is null.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class Hacienda499R1BCompanyInfoQuarterPRTreasuryDepartmentResolver : ValueResolver<Company, QuarterPRTreasuryDepartment> {
        
        protected override QuarterPRTreasuryDepartment ResolveCore(Company source) {
            return source.QuarterlyInformation.PRTreasuryDepartment;
        }
    }
}
