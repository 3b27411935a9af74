/*
 * Holds one employee's payroll calculation as decimal parts for taxable, non-taxable, deduction
 * and informational amounts, and adds them up through each part's Sum method.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.ValueObjects;
using System;
using System.Linq;

namespace RalmeVia.Module.PRPay17.Models
{
    public class PayrollCalculationModel
    {
        public DateTime PayDate { get; set; }
        public string ReferenceNo { get; set; }
        public PayrollTaxableCalculationModel Taxable { get; set; }
        public PayrollNonTaxableCalculationModel NonTaxable { get; set; }
        public PayrollDeductionsCalculationModel Deductions { get; set; }
        public PayrollInformationalCalculationModel Informational { get; set; }
        public string EmployeeId { get; set; }
        public string CompanyId { get; set; }
        public bool IsLocked { get; set; }

        /// <summary>
        /// Creates all four parts so SumAllAmounts works on a new instance without null checks.
        /// </summary>
        public PayrollCalculationModel()
        {
            Taxable = new PayrollTaxableCalculationModel();
            NonTaxable = new PayrollNonTaxableCalculationModel();
            Deductions = new PayrollDeductionsCalculationModel();
            Informational = new PayrollInformationalCalculationModel();
        }

        /// <summary>
        /// Guards each part for null: with Taxable summing to 1000 and Law324 at 200 the result is
        /// 1200, and a null part counts as 0.
        /// </summary>
        public decimal SumTaxableWithExemptSalary()
        {
            return (Taxable == null ? 0m : Taxable.Sum()) +
                (Informational == null ? 0m : Informational.Law324);
        }
        /// <summary>
        /// Reads every part without null checks, so a part set to null after construction throws
        /// NullReferenceException.
        /// </summary>
        public decimal SumAllAmounts()
        {
            return Taxable.Sum() +
                NonTaxable.Sum() +
                Deductions.Sum() +
                Informational.Law324 +
                Informational.CODA401K;
        }
    }
}
