/*
 * Holds the payroll, its taxable total, application settings and deduction flag, passed as a saga
 * message for a Medicare calculation.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollCalculateMedicareSaga : ISaga
    {
        public Payroll Payroll { get; set; }
        public decimal TotalTaxable { get; set; }
        public Application Application { get; set; }
        
        public bool CalculateDeductions { get; set; }
    }
}
