/*
 * Returns a payroll's Medicare deduction: either the stored amount or the taxable amount times the
 * configured percentage.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Utils.Extensions;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollCalculateMedicareSagaHandler :  SagaHandler<PayrollCalculateMedicareSaga,decimal>
    {
        public override decimal Handle(PayrollCalculateMedicareSaga saga)
        {
            // When calculation is off, the stored deduction is returned unchanged.
            if (saga.CalculateDeductions == false)
                return saga.Payroll.Deductions.Medicare;

            // For example, 1,000 × 1.45 / 100 = 14.50, then rounded.
            var result = (saga.TotalTaxable * saga.Application.Payroll.Values.MedicarePercentage / 100)
                .RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);

            return result;
        }
    }
}
