/*
 * Computes the disability deduction for one payroll as half of the company's disability percentage
 * applied to wages, limited by a wage base from the application settings. When deductions are not
 * being calculated, the stored amount is returned. A company with a private disability plan, and
 * employees who are neither regular nor self-chauffeur, get zero. A company preference picks the
 * base: either the full taxable sum or the taxable sum without the Tips line.
 */
using System;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class PayrollCalculateDisabilitySaga : ISaga
    {
	    public Payroll Payroll { get; set; }
        public Application Application { get; set; }
        public decimal SubTotalYearToDate { get; set; }
        public bool IsRegular { get; set; }
        public bool IsSelfChauffeur { get; set; }
        public Company Company { get; set; }
        public int TotalPayrolls { get; set; }
        public bool CalculateDeductions { get; set; }
    }

    public class PayrollCalculateDisabilitySagaHandler : SagaHandler<PayrollCalculateDisabilitySaga, decimal>
    {
        public override decimal Handle(PayrollCalculateDisabilitySaga saga)
        {
            // Payroll, Application and Company are all dereferenced below, so each is required; a
            // missing one throws before any value is read.
            if (saga.Payroll == null) throw new ArgumentNullException("Payroll");
            if (saga.Application == null) throw new ArgumentNullException("Application");
            if (saga.Company == null) throw new ArgumentNullException("Company");
            if (!saga.CalculateDeductions) return saga.Payroll.Deductions.Disability;
            if (saga.Company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.HasPrivateDisabilityPlan) return 0;
            if (saga.IsRegular || saga.IsSelfChauffeur)
            {
                // Continues only while earlier year-to-date taxable pay is below the wage base, or
                // when this is the only payroll counted so far. Otherwise control falls through to
                // the zero at the end.
                if (saga.SubTotalYearToDate < saga.Application.Payroll.Values.LocalDisabilityMaximumWageBase || saga.TotalPayrolls == 1)
                {
                    // tips holds this payroll's taxable sum less its Tips line. It is the base
                    // used when the preference below is off.
                    var tips = saga.Payroll.Taxable.Sum() - saga.Payroll.Taxable.Tips;
                    if (saga.Company.Preferences.Payroll.IncludeTipsLine2BPRDisability)
                    {
	                    // If this payroll would cross the wage base, only the part up to the base
	                    // is charged. With a base of 9,000, 8,500 earlier and 1,000 now, the
	                    // charge is 500 times half the percentage, divided by 100, then rounded
	                    // away.
	                    if ((saga.Payroll.Taxable.Sum() + saga.SubTotalYearToDate) > saga.Application.Payroll.Values.LocalDisabilityMaximumWageBase)
	                    {
	                        return (((saga.Application.Payroll.Values.LocalDisabilityMaximumWageBase - saga.SubTotalYearToDate) * (saga.Company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage / 2)) / 100).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
	                    }
	                    return ((saga.Payroll.Taxable.Sum() * (saga.Company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage / 2)) / 100).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
                    }
                    if ((tips + saga.SubTotalYearToDate) > saga.Application.Payroll.Values.LocalDisabilityMaximumWageBase)
                    {
                        return (((saga.Application.Payroll.Values.LocalDisabilityMaximumWageBase - saga.SubTotalYearToDate) * (saga.Company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage / 2)) / 100).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
                    }
                    // Below the base, the whole adjusted amount is charged at half the percentage.
                    return ((tips * (saga.Company.QuarterlyInformation.PRLaborDepartment.RegularUnemploymentDisability.DisabilityPercentage / 2)) / 100).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
                }
            }
            return 0;
        }
    }
}
