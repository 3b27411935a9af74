/*
 * Totals an employee's payrolls whose pay date falls inside a date range: taxable, non-taxable and
 * deduction sums, the number of payrolls, and exempt salaries. The payroll being edited replaces
 * its stored copy by Id. If it has no Id yet, it is added once after the loop, whatever its date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Payroll;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class PayrollCalculateSumationSaga : ISaga
    {
	    public DateTime DateFrom { get; set; }
	    public DateTime DateTo { get; set; }
	    public List<Payroll> Payrolls { get; set; }
	    public Payroll Payroll { get; set; }
	    public Employee Employee { get; set; }
    }

    public class PayrollCalculateSumationSagaHandler : SagaHandler<PayrollCalculateSumationSaga, PayrollYearSumation>
    {
	    public override PayrollYearSumation Handle(PayrollCalculateSumationSaga saga)
	    {
			var result = new PayrollYearSumation();
			// The Select swaps in the edited payroll before the date filter, so the range test
			// uses its current pay date rather than the stored one.
			foreach (var p in saga.Payrolls.Select(p => saga.Payroll != null && p.Id == saga.Payroll.Id ? saga.Payroll : p).Where(p => p.PayDate >= saga.DateFrom && p.PayDate <= saga.DateTo))
			{
				var payroll = p;
				if (saga.Payroll != null && payroll.Id == saga.Payroll.Id)
				{
					payroll = saga.Payroll;
				}
				Calculate(payroll, result, saga.Employee);
			}
		    // A payroll with a null or empty Id cannot match a stored one, so it is counted here
		    // instead. It is not tested against DateFrom and DateTo.
		    if (saga.Payroll != null && string.IsNullOrEmpty(saga.Payroll.Id))
		    {
			    Calculate(saga.Payroll, result, saga.Employee);
		    }
		    return result;
	    }

        private static void Calculate(Payroll payroll, PayrollYearSumation result, Employee employee)
        {
            // The exempt code is read only when the payroll has informational data and the
            // employee has W2PR details. Otherwise it is empty and the Law324 branch below is
            // taken.
            var exemptCode = payroll.Informational != null && employee.W2PR != null ? employee.W2PR.ExemptCode : string.Empty;
            var taxable = payroll.Taxable != null ? payroll.Taxable.Sum() : 0;
            if (exemptCode != null && exemptCode.ToUpper().Contains("E"))
            {
                // For codes containing E in either case, exempt salaries accumulate taxable pay
                // and stop at 40000. For example, 38,000 so far plus 3,000 sets the total to
                // exactly 40000.
                if ((result.TotalExemptSalaries + taxable) >= 40000)
                {
                    result.TotalExemptSalaries = 40000;
                }
                else
                {
                    result.TotalExemptSalaries += taxable;
                }
            }
            else
            {
                result.TotalExemptSalaries += payroll.Informational != null ? payroll.Informational.Law324 : 0;
            }
            result.TotalTaxable += taxable;
            result.TotalPayrolls++;
            // EmployeeId and PayDate are overwritten on each call, so they end up holding the
            // values of the last payroll counted.
            result.EmployeeId = payroll.EmployeeId;
            result.PayDate = payroll.PayDate;
            result.TotalNonTaxable += payroll.NonTaxable != null ? payroll.NonTaxable.Sum() : 0;
            result.TotalDeductions += payroll.Deductions != null ? payroll.Deductions.Sum() : 0;
        }
    }
}
