/*
 * Assembles the full calculated view of one employee's payroll. The handler loads the application
 * settings, the employee's payrolls, the employee and its company through the bus. It then sums
 * the year twice: from January 1 through the pay date, and through December 31. Those sums feed
 * the non-taxable, taxable and deductions sagas in that order, because the deductions saga needs
 * the taxable total and the year-to-date figures. Gross and net income are then derived from the
 * three results.
 */
using System.Linq;
using RalmeVia.Module.PRPay17.CQRS.Queries;
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Models;
using RalmeVia.Utils.Extensions;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollCalculateSaga : ISaga
    {
        public Payroll Payroll { get; set; }
        public string EmployeeId { get; set; }
        /// <summary>
        /// When false, the returned model's PayDate is null instead of a yyyy-MM-dd string.
        /// </summary>
        public bool HasPayDate { get; set; }
        public bool CalculateDeductions { get; set; }
    }

    public class PayrollCalculateSagaHandler : SagaHandler<PayrollCalculateSaga, PayrollNewModel>
    {
        public override PayrollNewModel Handle(PayrollCalculateSaga saga)
        {
            var application = Bus.Query<Application>(new ApplicationQuery());
            var allPayrolls = Bus.Query<PayrollAllFromEmployeeIdQueryResult>(new PayrollAllFromEmployeeIdQuery {EmployeeId = saga.EmployeeId});
            var employee = Bus.Query<Employee>(new EmployeeQuery { EmployeeId = saga.EmployeeId });
            // The company is looked up from the loaded employee, so the employee query must come
            // first.
            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = employee.CompanyId });
            // Both sums receive the payroll being edited, so its in-memory values replace its
            // stored copy, and an unsaved payroll is added.
            var sumation = Bus.Execute<PayrollYearSumation>(new PayrollCalculateSumationSaga
                                                                                  {
                                                                                      DateFrom = new System.DateTime(saga.Payroll.PayDate.Year, 1, 1),
                                                                                      DateTo = saga.Payroll.PayDate,
                                                                                      Payroll = saga.Payroll,
                                                                                      Payrolls = allPayrolls.Payrolls,
                                                                                      Employee = employee
                                                                                  });
            // The full-year sum supplies the TotalYear figures and TotalExemptSalaries, including
            // pay dated after this payroll.
            var yearSumation = Bus.Execute<PayrollYearSumation>(new PayrollCalculateSumationSaga
            {
                DateFrom = new System.DateTime(saga.Payroll.PayDate.Year, 1, 1),
                DateTo = new System.DateTime(saga.Payroll.PayDate.Year, 12, 31),
                Payroll = saga.Payroll,
                Payrolls = allPayrolls.Payrolls,
                Employee = employee
            });
            var saga4 = new PayrollCalculateNonTaxableSaga
            {
                Application = application,
                Payroll = saga.Payroll,
                TotalYear = yearSumation.TotalNonTaxable,
                TotalYearToDate = sumation.TotalNonTaxable
            };
            var nonTaxable = Bus.Execute<PayrollNonTaxableModel>(saga4);
            var taxable = Bus.Execute<PayrollTaxableModel>(new PayrollCalculateTaxableSaga
            {
                Application = application,
                Payroll = saga.Payroll,
                TotalYear = yearSumation.TotalTaxable,
                TotalYearToDate = sumation.TotalTaxable
            });
            // Sums MedicarePlus deductions already taken this calendar year by stored payrolls
            // with a strictly earlier pay date; the current payroll and others on the same date
            // are left out.
            var previousSumationPayrollMedicarePlus =
                allPayrolls.Payrolls.Where(x => x.PayDate.Year == saga.Payroll.PayDate.Year)
                    .Where(x => x.PayDate < saga.Payroll.PayDate)
                    .Select(mp => mp.Deductions.MedicarePlus)
                    .Sum();

            // IsSelfChauffeur requires a chauffeur whose Chauffeur.TypeId equals 2. TotalTaxable
            // is this payroll's rounded taxable total, while TotalTaxableToDate is the unrounded
            // year-to-date sum that still includes it.
            var saga5 = new PayrollCalculateDeductionsSaga
            {
                Application = application,
                Payroll = saga.Payroll,
                TotalYear = yearSumation.TotalDeductions,
                TotalYearToDate = sumation.TotalDeductions,
                IsRegular = employee.IsRegular,
                IsAgricultural = employee.IsAgricultural,
                IsHousehold = employee.IsHousehold,
                IsShareholder = employee.IsShareholder,
                IsChauffeur = employee.IsChauffeur,
                IsSelfChauffeur = employee.IsChauffeur && employee.Chauffeur.TypeId == 2,
                Company = company,
                TotalTaxableToDate = sumation.TotalTaxable,
                TotalTaxable = taxable.Total,
                TotalPayrolls = sumation.TotalPayrolls,
                CalculateDeductions = saga.CalculateDeductions,
                PreviousSumationMedicarePlus = previousSumationPayrollMedicarePlus
            };
            var deductions = Bus.Execute<PayrollDeductionsModel>(saga5);
            // Gross income is the taxable plus non-taxable totals, and net income subtracts total
            // deductions; for example, 1000 + 100 - 150 = 950.
            return new PayrollNewModel
            {
                Id = saga.Payroll.Id,
                PayDate = saga.HasPayDate ? saga.Payroll.PayDate.ToString("yyyy-MM-dd") : null,
                EmployeeId = employee.Id,
                Taxable = taxable,
                Deductions = deductions,
                NonTaxable = nonTaxable,
                ReferenceNo = saga.Payroll.ReferenceNo,
                Informational = new PayrollInformationalModel
                {
                    CODA401K = saga.Payroll.Informational.CODA401K,
                    Law324 = saga.Payroll.Informational.Law324,
                    TotalExemptSalaries = yearSumation.TotalExemptSalaries
                },
                GrossIncome = taxable.Total + nonTaxable.Total,
                NetIncome = taxable.Total + nonTaxable.Total - deductions.Total,
                CalculateDeductions = saga.CalculateDeductions,
            };

        }
    }
}
