/*
 * Defines one stored payroll record, linked to an employee and a company by string ids, with its
 * amounts split into taxable, non-taxable, deduction and informational groups. The constructor
 * creates all four groups. Each of the first three groups has a Sum method, and SumAllAmounts adds
 * those sums to two informational amounts.
 */
using RalmeVia.Data;
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    [System.Serializable]
    public class Payroll : RavenEntity
    {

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
        /// <summary>
        /// IsLocked is a plain flag; neither SumAllAmounts nor any setter here checks it.
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// Sums the taxable, non-taxable and deduction totals plus the Law 324 and CODA 401K amounts.
        /// </summary>
        /// <returns>Total of the summed amounts.</returns>
        public decimal SumAllAmounts()
        {
            // Deductions are added, not subtracted. Example: Wages 500 and Tips 20 give Taxable
            // 520; Cafeteria 30 gives NonTaxable 30; Withholding 40 and SocialSecurity 31 give
            // Deductions 71. With Law324 10 and CODA401K 15, the result is 520 + 30 + 71 + 10 + 15
            // = 646. Law324A, Law324B and ExemptTips are not included, and a group replaced with
            // null after construction makes this call throw.
            return (
                Taxable.Sum()
                + NonTaxable.Sum()
                + Deductions.Sum()
                + Informational.Law324
                + Informational.CODA401K
            );
        }
    }



    [System.Serializable]
    public class PayrollTaxable
    {
        public decimal Wages { get; set; }
        public decimal Commissions { get; set; }
        public decimal Allowances { get; set; }
        public decimal Tips { get; set; }
        public decimal Other { get; set; }

        public decimal Sum()
        {
            return (Allowances + Commissions + Other + Tips + Wages);
        }
    }

    [System.Serializable]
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

        /// <summary>
        /// Adds all eight non-taxable amounts.
        /// </summary>
        public decimal Sum()
        {
            return (Cafeteria + CharityContribution + HealthPlan + N401Income + Other + OtherRetirement + Reimbursement + SavingProgram);
        }
    }

    [System.Serializable]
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
        /// Adds seven amounts. FICA and TotalWeeks are stored but left out of this sum, and
        /// TotalWeeks is an int count rather than money.
        /// </summary>
        public decimal Sum()
        {
            return (Withholding + Disability + Other + Chauffeur + SocialSecurity + Medicare + MedicarePlus);
        }
    }

    [System.Serializable]
    public class PayrollInformational
    {
        public decimal CODA401K { get; set; }
        public decimal Law324 { get; set; }
        public decimal Law324A { get; set; }
        public decimal Law324B { get; set; }
        /// <summary>
        /// This JsonIgnore comes from the Raven.Imports copy of Json.NET, not from the
        /// Newtonsoft.Json package whose attributes Company and Payment use. Only a serializer that
        /// reads this attribute type skips ExemptTips, and SumAllAmounts doesn't use the field
        /// either.
        /// </summary>
        [Raven.Imports.Newtonsoft.Json.JsonIgnore]
        public decimal ExemptTips { get; set; }
    }
}
