/*
 * Recalculates one payroll for an employee and returns a new model with its taxable, non-taxable
 * and deduction sections plus gross and net income. It loads the application settings, all of the
 * employee's payrolls, the employee and the company. It then sums the year twice: once from
 * January 1 up to the pay date, and once for the full calendar year. Those sums feed the taxable
 * and non-taxable sagas. The taxable total and to-date figures then feed the deductions saga, so
 * the steps must run in this order.
 */
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.CQRS.Queries;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Payroll;
using simplyCQRS;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay22.CQRS.Sagas
{
    public class PayrollCalculateSaga : ISaga
    {
        public Payroll Payroll { get; set; }
        public string EmployeeId { get; set; }
        public bool HasPayDate { get; set; }
        public bool CalculateDeductions { get; set; }
    }

    public class PayrollCalculateSagaHandler : SagaHandler<PayrollCalculateSaga, PayrollNewModel>
    {
        public override PayrollNewModel Handle(PayrollCalculateSaga saga)
        {
            // The four reads come first because every calculation below needs the settings, the
            // employee's other payrolls and the company. The company is looked up through the
            // employee's CompanyId, so the employee must exist.
            var application = Bus.Query<Application>(new ApplicationQuery());
            var payrolls = Bus.Query<PayrollAllFromEmployeeIdQueryResult>(new PayrollAllFromEmployeeIdQuery { EmployeeId = saga.EmployeeId });
            var employee = Bus.Query<Employee>(new EmployeeQuery { EmployeeId = saga.EmployeeId });
            var company = Bus.Query<Company>(new CompanyQuery { CompanyId = employee.CompanyId });
            // Both sumations receive the edited payroll, which replaces the stored copy with the
            // same Id, so unsaved changes count in the totals. The to-date range includes the pay
            // date itself.
            var payrollYearSumationToDate = Bus.Execute<PayrollYearSumation>(new PayrollCalculateSumationSaga { DateFrom = new DateTime(saga.Payroll.PayDate.Year, 1, 1), DateTo = saga.Payroll.PayDate, Payroll = saga.Payroll, Payrolls = payrolls.Payrolls, Employee = employee });
            var payrollYearSumation = Bus.Execute<PayrollYearSumation>(new PayrollCalculateSumationSaga { DateFrom = new DateTime(saga.Payroll.PayDate.Year, 1, 1), DateTo = new DateTime(saga.Payroll.PayDate.Year, 12, 31), Payroll = saga.Payroll, Payrolls = payrolls.Payrolls, Employee = employee });
            var nontaxable = Bus.Execute<PayrollNonTaxableModel>(new PayrollCalculateNonTaxableSaga { Application = application, Payroll = saga.Payroll, TotalYear = payrollYearSumation.TotalNonTaxable, TotalYearToDate = payrollYearSumationToDate.TotalNonTaxable });
            var taxable = Bus.Execute<PayrollTaxableModel>(new PayrollCalculateTaxableSaga { Application = application, Payroll = saga.Payroll, TotalYear = payrollYearSumation.TotalTaxable, TotalYearToDate = payrollYearSumationToDate.TotalTaxable });

            // accumulate previus medicare plus paid
            decimal prevSumationMP = payrolls.Payrolls.Where(x => x.PayDate.Year == saga.Payroll.PayDate.Year && x.PayDate < saga.Payroll.PayDate).Select(mp => mp.Deductions.MedicarePlus).Sum();

            // PreviousSumationMedicarePlus comes from payrolls strictly earlier in the same year,
            // so other payrolls on the same pay date are not counted. TotalTaxable is this
            // payroll's rounded taxable total, while TotalTaxableToDate includes this payroll. The
            // deductions saga subtracts one from the other to get earlier earnings.
            var deductions = Bus.Execute<PayrollDeductionsModel>(new PayrollCalculateDeductionsSaga
                                                                     {
                                                                         Application = application,
                                                                         Payroll = saga.Payroll,
                                                                         TotalYear = payrollYearSumation.TotalDeductions,
                                                                         TotalYearToDate = payrollYearSumationToDate.TotalDeductions,
                                                                         IsRegular = employee.IsRegular,
                                                                         IsAgricultural = employee.IsAgricultural,
                                                                         IsHousehold = employee.IsHousehold,
                                                                         IsShareholder = employee.IsShareholder,
                                                                         IsChauffeur = employee.IsChauffeur,
                                                                         IsSelfChauffeur = employee.IsChauffeur && employee.Chauffeur.TypeId == 2,
                                                                         Company = company,
                                                                         TotalTaxableToDate = payrollYearSumationToDate.TotalTaxable,
                                                                         TotalTaxable = taxable.Total,
                                                                         TotalPayrolls = payrollYearSumationToDate.TotalPayrolls,
                                                                         CalculateDeductions = saga.CalculateDeductions,
                                                                         PreviousSumationMedicarePlus = prevSumationMP
                                                                     });

            // PayDate is formatted as yyyy-MM-dd only when HasPayDate is set; otherwise it is
            // null. Gross is the taxable total plus the non-taxable total, and net subtracts
            // deductions.Total. For example, 1,500 taxable, 200 non-taxable and 300 deductions
            // give 1,700 gross and 1,400 net. TotalExemptSalaries comes from the full-year
            // sumation, not the to-date one.
            return new PayrollNewModel
            {
                Id = saga.Payroll.Id,
                PayDate = saga.HasPayDate ? saga.Payroll.PayDate.ToString("yyyy-MM-dd") : null,
                EmployeeId = employee.Id,
                Taxable = taxable,
                Deductions = deductions,
                NonTaxable = nontaxable,
                ReferenceNo = saga.Payroll.ReferenceNo,
                Informational = new PayrollInformationalModel
                {
                    CODA401K = saga.Payroll.Informational.CODA401K,
                    Law324 = saga.Payroll.Informational.Law324,
                    TotalExemptSalaries = payrollYearSumation.TotalExemptSalaries
                },
                GrossIncome = taxable.Total + nontaxable.Total,
                NetIncome = (taxable.Total + nontaxable.Total) - deductions.Total,
                CalculateDeductions = saga.CalculateDeductions
            };
        }
    }
}
