/*
 * Hands AutoMapper the treasury department record held in the company's quarterly information.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class Hacienda499R1BCompanyInfoQuarterPRTreasuryDepartmentResolver : ValueResolver<Company, QuarterPRTreasuryDepartment>
    {
        protected override QuarterPRTreasuryDepartment ResolveCore(Company source)
        {
            // QuarterlyInformation must be set; a null treasury record is returned as null.
            return source.QuarterlyInformation.PRTreasuryDepartment;
        }
    }
}
