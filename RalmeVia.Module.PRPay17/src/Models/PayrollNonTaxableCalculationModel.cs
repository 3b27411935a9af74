/*
 * Holds one payroll calculation's non-taxable amounts as decimals.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class PayrollNonTaxableCalculationModel
    {
        public decimal N401Income { get; set; }
        public decimal OtherRetirement { get; set; }
        public decimal Reimbursement { get; set; }
        public decimal Cafeteria { get; set; }
        public decimal HealthPlan { get; set; }
        public decimal CharityContribution { get; set; }
        public decimal SavingProgram { get; set; }
        public decimal Other { get; set; }

        /// <summary>
        /// Adds all eight amounts: 100 in N401Income and 25 in HealthPlan with the rest zero give
        /// 125.
        /// </summary>
        public decimal Sum()
        {
            return Cafeteria + CharityContribution + HealthPlan + N401Income +
                Other + OtherRetirement + Reimbursement + SavingProgram;
        }
    }
}
