/*
 * Computes the Medicare deduction as a flat percentage of the payroll's taxable total, with no
 * wage cap. When deductions are not being recalculated, it returns the stored amount unchanged.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class PayrollCalculateMedicareSaga : ISaga
    {
	    public Payroll Payroll { get; set; }
	    public decimal TotalTaxable { get; set; }
	    public Application Application { get; set; }
        public bool CalculateDeductions { get; set; }
    }

    public class PayrollCalculateMedicareSagaHandler : SagaHandler<PayrollCalculateMedicareSaga, decimal>
    {
        public override decimal Handle(PayrollCalculateMedicareSaga saga)
        {
            if (!saga.CalculateDeductions) return saga.Payroll.Deductions.Medicare;
            // TotalTaxable is this payroll's rounded taxable total; for example, 2,000 at 2
            // percent gives 40 before rounding.
            return ((saga.TotalTaxable * saga.Application.Payroll.Values.MedicarePercentage) / 100).RoundAway(saga.Application.SystemSetup.NumberRoundDecimals);
        }
    }
}
