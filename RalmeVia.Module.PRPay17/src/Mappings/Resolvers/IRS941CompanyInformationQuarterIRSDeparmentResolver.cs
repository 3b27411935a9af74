/*
 * Builds a new QuarterIRSDepartment from the company's quarterly IRSDepartment data by copying six
 * fields, so the mapped result never shares the stored object.
 */
using AutoMapper;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Mappings.Resolvers {
    public class IRS941CompanyInformationQuarterIRSDeparmentResolver : ValueResolver<Company, QuarterIRSDepartment> {

        protected override QuarterIRSDepartment ResolveCore(Company source) {

            var irsd = source.QuarterlyInformation.IRSDepartment ?? source.QuarterlyInformation.IRSDepartment;
            // With no IRS data the result is an empty instance instead of null, so callers can
            // read its properties directly.
            if (irsd == null) return new QuarterIRSDepartment();
            return new QuarterIRSDepartment {
                FinalDepositDate = irsd.FinalDepositDate,
                HasFiledForm8655 = irsd.HasFiledForm8655,
                IsFinalReturn = irsd.IsFinalReturn,
                IsSeasonal = irsd.IsSeasonal,
                N941xPIN = irsd.N941xPIN,
                TypeOfDepositorId = irsd.TypeOfDepositorId
            };
        }
    }
}
