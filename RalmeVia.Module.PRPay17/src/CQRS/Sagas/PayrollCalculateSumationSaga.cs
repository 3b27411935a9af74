/*
 * Accumulates payroll totals for one employee over a date range into a PayrollYearSumation. Stored
 * payrolls dated from DateFrom to DateTo, both inclusive, are each passed to Calculate, with the
 * in-memory Payroll replacing its stored copy by Id. An unsaved Payroll is then added as well.
 * Calculate adds taxable, non-taxable and deduction sums, counts payrolls and tracks exempt
 * salaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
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
            foreach (var payroll in saga.Payrolls.Select(p => saga.Payroll != null && p.Id == saga.Payroll.Id ? saga.Payroll : p).Where(p => p.PayDate >= saga.DateFrom && p.PayDate <= saga.DateTo))
            {
                var calculate = payroll;
                if (saga.Payroll != null)
                {
                    if (calculate.Id == saga.Payroll.Id)
                    {
                        calculate = saga.Payroll;
                    }
                    
                }
                Calculate(calculate, result, saga.Employee);
            }
            if (saga.Payroll != null)
            {
                // A payroll with no Id cannot match the stored list, so it is added here, without
                // the date filter.
                if (String.IsNullOrEmpty(saga.Payroll.Id))
                {
                    Calculate(saga.Payroll, result, saga.Employee);
                }
            }
            return result;
        }

        private static void Calculate(Payroll payroll, PayrollYearSumation result, Employee employee)
        {
            // The exempt code is read only when the payroll has Informational data and the
            // employee has a W2PR record; otherwise it is empty.
            var code = payroll.Informational != null && employee.W2PR != null ? employee.W2PR.ExemptCode : string.Empty;
            var taxable = payroll.Taxable != null ? payroll.Taxable.Sum() : decimal.Zero;
            if (code != null && code.ToUpper().Contains("E"))
            {
                // For codes containing E in any case, exempt salaries add taxable pay but stop at
                // 40000: 38000 so far plus 5000 gives 40000.
                if (result.TotalExemptSalaries + taxable >= 40000)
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
                result.TotalExemptSalaries += payroll.Informational != null ? payroll.Informational.Law324 : 0.00m;
            }

            result.TotalTaxable += taxable;
            result.TotalPayrolls++;
            // EmployeeId and PayDate are overwritten on each call, so they end up holding the
            // values of the last payroll processed.
            result.EmployeeId = payroll.EmployeeId;
            result.PayDate = payroll.PayDate;
            result.TotalNonTaxable +=  payroll.NonTaxable != null ? payroll.NonTaxable.Sum() : decimal.Zero;
            result.TotalDeductions += payroll.Deductions != null ? payroll.Deductions.Sum() : decimal.Zero;

        }
    }
}
