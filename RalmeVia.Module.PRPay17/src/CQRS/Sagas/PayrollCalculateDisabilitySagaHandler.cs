/*
 * Computes the employee's disability deduction for one payroll as a decimal, or returns the stored
 * value when deductions are not being recalculated. Payroll, Application and Company must be set,
 * or an ArgumentNullException is thrown. Companies with a private disability plan get zero, and so
 * does any employee that is neither regular nor self-chauffeur. Otherwise half of the company's
 * DisabilityPercentage is applied as a percent to this payroll's taxable pay. The pay counted is
 * capped so that year-to-date pay stops at the local disability maximum wage base, and the result
 * is rounded with RoundAway to the system's NumberRoundDecimals.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Utils.Extensions;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollCalculateDisabilitySagaHandler : SagaHandler<PayrollCalculateDisabilitySaga, decimal>
    {
        public override decimal Handle(PayrollCalculateDisabilitySaga saga)
        {
            if (saga.Payroll == null)
            {
                throw new ArgumentNullException("Payroll");
            }

            if (saga.Application == null)
            {
                throw new ArgumentNullException("Application");
            }

            if (saga.Company == null)
            {
                throw new ArgumentNullException("Company");
            }

            if (saga.CalculateDeductions == false)
            {
                return saga.Payroll.Deductions.Disability;
            }

            if (saga.Company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.HasPrivateDisabilityPlan)
            {
                return 0;
            }
            if (saga.IsRegular || saga.IsSelfChauffeur)
            {
                // Tax applies only while prior year-to-date pay is below the wage base; a
                // TotalPayrolls of 1 also lets the calculation through, whatever the prior total.
                if (saga.SubTotalYearToDate < (decimal) saga.Application.Payroll.Values.LocalDisabilityMaximumWageBase ||
                    saga.TotalPayrolls == 1)
                {
                    // Tips are left out of the base unless the company preference below says to
                    // include them.
                    var taxable = saga.Payroll.Taxable.Sum() - saga.Payroll.Taxable.Tips;
                    if (saga.Company.Preferences.Payroll.IncludeTipsLine2BPRDisability)
                    {
                        // Example: base 9000, prior 8500, this payroll 1000, percentage 0.6. Only
                        // the remaining 500 is taxed at 0.3%, giving 1.5.
                        if (saga.Payroll.Taxable.Sum() + saga.SubTotalYearToDate > (decimal) saga.Application.Payroll.Values.LocalDisabilityMaximumWageBase)
                        {
                            return (((decimal) saga.Application.Payroll.Values.LocalDisabilityMaximumWageBase -
                                    saga.SubTotalYearToDate) *
                                   (saga.Company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability
                                        .DisabilityPercentage/2)/100.0m).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
                        }
                        return (saga.Payroll.Taxable.Sum() * (saga.Company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage / 2) / 100.0m).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
                    }
                    if (taxable + saga.SubTotalYearToDate > (decimal) saga.Application.Payroll.Values.LocalDisabilityMaximumWageBase)
                    {
                        return (((decimal) saga.Application.Payroll.Values.LocalDisabilityMaximumWageBase - saga.SubTotalYearToDate) * (saga.Company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage / 2) / 100.0m).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
                    }

                    return (taxable*
                            (saga.Company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.
                                DisabilityPercentage/2)/100.0m).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
                }

                return 0;
            }

            return 0;

        }


    }
}
