/*
 * Builds a new quarterly IRS department record from the company's own record and copies selected
 * fields across, so the result is a separate object from the source.
 */
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Mappings.Resolvers
{
    public class IRS941CompanyInformationQuarterIRSDeparmentResolver : ValueResolver<Company, QuarterIRSDepartment>
    {
        protected override QuarterIRSDepartment ResolveCore(Company source)
        {
            var dep = source.QuarterlyInformation.IRSDepartment ?? source.QuarterlyInformation.IRSDepartment;
            // A quarter with no IRS record maps to an empty new record instead of null, so the
            // destination still gets an object to fill.
            if (dep == null) return new QuarterIRSDepartment();

            // Fields not named in this initializer keep their default values in the new record.
            return new QuarterIRSDepartment
            {
                FinalDepositDate = dep.FinalDepositDate,
                HasFiledForm8655 = dep.HasFiledForm8655,
                IsFinalReturn = dep.IsFinalReturn,
                IsSeasonal = dep.IsSeasonal,
                N941xPIN = dep.N941xPIN,
                TypeOfDepositorId = dep.TypeOfDepositorId
            };
        }
    }
}
