/*
 * Stores a payroll record for one employee and pay date, with amounts split into taxable,
 * non-taxable, deduction and informational groups. A second partial declaration adds
 * SumAllAmounts, which adds each group's own Sum plus two informational fields. A new amount field
 * counts there only if it is added to the matching Sum or, for an informational field, to
 * SumAllAmounts itself.
 */
using System;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Logic.ErrorResolvers;
using Raven.Imports.Newtonsoft.Json;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public partial class Payroll : RavenEntity
    {
        /// <summary>
        /// The four groups are created here; SumAllAmounts dereferences each of them, so setting
        /// one to null later makes that call throw a NullReferenceException.
        /// </summary>
        public Payroll()
        {
            Taxable = new PayrollTaxable();
            NonTaxable = new PayrollNonTaxable();
            Deductions = new PayrollDeductions();
            Informational = new PayrollInformational();
        }

        public DateTime PayDate { get; set; }
        public string TuChequeraTransactionId { get; set; }
        public string ReferenceNo { get; set; }
        public PayrollTaxable Taxable { get; set; }
        public PayrollNonTaxable NonTaxable { get; set; }
        public PayrollDeductions Deductions { get; set; }
        public PayrollInformational Informational { get; set; }
        public string EmployeeId { get; set; }
        public string CompanyId { get; set; }
        public bool IsLocked { get; set; }
    }

    public partial class Payroll
    {
        /// <summary>
        /// Adds every group, deductions included, so the result is not net pay. For example, Wages
        /// 500 and Tips 50 give 550, Cafeteria 20 gives 20, Withholding 30 and SocialSecurity 34.10
        /// give 64.10, and Law324 5 plus CODA401K 10 bring the result to 649.10.
        /// </summary>
        public decimal SumAllAmounts()
        {
            return Taxable.Sum() + NonTaxable.Sum() + Deductions.Sum() + Informational.Law324 +
                   Informational.CODA401K;
        }
    }

    public class PayrollTaxable
    {
        public decimal Wages { get; set; }
        public decimal Commissions { get; set; }
        public decimal Allowances { get; set; }
        public decimal Tips { get; set; }
        public decimal Other { get; set; }

        public decimal Sum()
        {
            return Allowances + Commissions + Other + Tips + Wages;
        }
    }

    public class PayrollNonTaxable
    {
        public decimal N401Income { get; set; }
        public decimal OtherRetirement { get; set; }
        public decimal Reimbursement { get; set; }
        public decimal Cafeteria { get; set; }
        public decimal HealthPlan { get; set; }
        public decimal CharityContribution { get; set; }
        public decimal SavingProgram { get; set; }
        public decimal Other { get; set; }

        public decimal Sum()
        {
            return Cafeteria + CharityContribution + HealthPlan + N401Income + Other + OtherRetirement + Reimbursement +
                   SavingProgram;
        }
    }

    public class PayrollDeductions
    {
        public decimal Withholding { get; set; }
        public decimal SocialSecurity { get; set; }
        public decimal Medicare { get; set; }
        public decimal MedicarePlus { get; set; }
        public decimal FICA { get; set; }
        public decimal Disability { get; set; }
        public decimal Chauffeur { get; set; }
        public int TotalWeeks { get; set; }
        public decimal Other { get; set; }

        /// <summary>
        /// Adds seven of the decimal deductions; FICA and the TotalWeeks count are not included.
        /// </summary>
        public decimal Sum()
        {
            return Withholding + Disability + Other + Chauffeur + SocialSecurity + Medicare + MedicarePlus;
        }
    }

    public class PayrollInformational
    {
        public decimal CODA401K { get; set; }
        public decimal Law324 { get; set; }

        /// <summary>
        /// This attribute comes from Raven's bundled Newtonsoft, so serialization that honors it
        /// leaves ExemptTips out of the stored document; ExemptTips is also not counted in
        /// SumAllAmounts.
        /// </summary>
        [JsonIgnore]
        public decimal ExemptTips { get; set; }
    }
}
