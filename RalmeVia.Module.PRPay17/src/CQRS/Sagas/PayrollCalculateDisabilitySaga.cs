/*
 * Carries the inputs for a payroll's disability deduction, including the year-to-date taxable
 * amount before this payroll, as computed by the deductions saga.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using simplyCQRS.Saga;

namespace RalmeVia.Module.PRPay17.CQRS.Sagas
{
    public class PayrollCalculateDisabilitySaga : ISaga
    {
        public Payroll Payroll { get; set; }

        public Application Application { get; set; }

        /// <summary>
        /// Taxable to date minus this payroll's own taxable sum.
        /// </summary>
        public decimal SubTotalYearToDate { get; set; }
        public bool IsRegular { get; set; }
        public bool IsSelfChauffeur { get; set; }

        public Company Company { get; set; }
        public int TotalPayrolls { get; set; }

        public bool CalculateDeductions { get; set; }
    }
}
