/*
 * Computes the employee Social Security deduction for one payroll, or returns the stored value
 * when deductions are not recalculated. Application and Payroll must be set. Pay is taxed at
 * EmployeeSSPercentage only up to SSMaximumBaseWage for the year, given the prior year-to-date
 * amount, and the result is rounded to NumberRoundDecimals.
 */
using System;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Utils.Extensions;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollCalculateSocialSecuritySaga : ISaga
    {
        public Payroll Payroll { get; set; }
        public Application Application { get; set; }
        public decimal SubTotalYearToDate { get; set; }

        public bool CalculateDeductions { get; set; }
    }
    
    public class PayrollCalculateSocialSecuritySagaHandler :
        SagaHandler<PayrollCalculateSocialSecuritySaga, decimal>
    {
        public override decimal Handle(PayrollCalculateSocialSecuritySaga saga)
        {
            if(saga.Application == null)
            {
                throw new ArgumentNullException("Application");
            }

            if(saga.Payroll == null)
            {
                throw new ArgumentNullException("Payroll");
            }

            if (saga.CalculateDeductions == false)
            {
                return saga.Payroll.Deductions.SocialSecurity;
            }
            // Prior pay exactly equal to the base is not caught here, but it yields zero below,
            // since the remaining room is 0.
            if (saga.SubTotalYearToDate > (decimal)saga.Application.Payroll.Values.SSMaximumBaseWage)
            {
                return 0;
            }
            // Example: base 100000, prior 99000, this payroll 2000 at 6.2%. Only 1000 is taxed,
            // giving 62.
            if (saga.Payroll.Taxable.Sum() + saga.SubTotalYearToDate >
                (decimal) saga.Application.Payroll.Values.SSMaximumBaseWage)
            {
                return (((decimal)saga.Application.Payroll.Values.SSMaximumBaseWage - saga.SubTotalYearToDate) * saga.Application.Payroll.Values.EmployeeSSPercentage / 100.00m).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
            }
            return (saga.Payroll.Taxable.Sum() * saga.Application.Payroll.Values.EmployeeSSPercentage / 100.00m).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
        }
    }
}
