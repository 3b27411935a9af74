/*
 * Computes the employee social security deduction as a percentage of this payroll's taxable sum.
 * The charge is capped so that the year-to-date wages charged never pass the maximum base wage.
 * When deductions are not recalculated, it returns the stored amount.
 */
using System;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class PayrollCalculateSocialSecuritySaga : ISaga
    {
	    public Payroll Payroll { get; set; }
	    public Application Application { get; set; }
        public decimal SubTotalYearToDate { get; set; }
        public bool CalculateDeductions { get; set; }
    }

    public class PayrollCalculateSocialSecuritySagaHandler : SagaHandler<PayrollCalculateSocialSecuritySaga, decimal>
    {
        public override decimal Handle(PayrollCalculateSocialSecuritySaga saga)
        {
            if (saga.Application == null) throw new ArgumentNullException("Application");
            if (saga.Payroll == null) throw new ArgumentNullException("Payroll");
            if (!saga.CalculateDeductions) return saga.Payroll.Deductions.SocialSecurity;
            // Earlier wages already above the cap leave nothing to charge. When they equal the
            // cap, the next line charges on a remainder of zero.
            if (saga.SubTotalYearToDate > saga.Application.Payroll.Values.SSMaximumBaseWage) return 0;
            // Crossing the cap charges only the remainder. With a maximum of 100,000, 99,000
            // earlier and 2,000 now, the percentage is charged on 1,000.
            if ((saga.Payroll.Taxable.Sum() + saga.SubTotalYearToDate) > saga.Application.Payroll.Values.SSMaximumBaseWage) return (((saga.Application.Payroll.Values.SSMaximumBaseWage - saga.SubTotalYearToDate) * saga.Application.Payroll.Values.EmployeeSSPercentage) / 100).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
            return ((saga.Payroll.Taxable.Sum() * saga.Application.Payroll.Values.EmployeeSSPercentage) / 100).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
        }
    }
}
