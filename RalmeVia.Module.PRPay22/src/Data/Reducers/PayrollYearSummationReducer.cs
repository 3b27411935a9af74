/*
 * Builds a RavenDB map/reduce index that keeps one running total row per company, employee and pay
 * year across all Payroll documents. The map flattens each payroll's nested Informational,
 * Taxable, NonTaxable and Deductions amounts into a single row tagged with its year. The reduce
 * groups those rows by company, employee and year and sums every amount field. Result describes
 * the shape of the stored entries, so queries against this index can be typed.
 */
using System.Linq;
using Raven.Client.Indexes;
using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.Data.Reducers
{
    public class PayrollYearSummationReducer : AbstractIndexCreationTask<Payroll, PayrollYearSummationReducer.Result>
    {
        /// <summary>
        /// Shape of each index entry. Its property names have to match the anonymous objects built
        /// in Map and Reduce exactly, since query fields are resolved by name.
        /// </summary>
        public class Result
        {
            /// <summary>
            /// EmployeeId, CompanyId and Year together form the grouping key, so each stored entry
            /// is unique per that triple.
            /// </summary>
            public string EmployeeId { get; set; }
            public string CompanyId { get; set; }
            public int Year { get; set; }

            // Informational
            public decimal Informational_CODA401K { get; set; }
            public decimal Informational_Law324 { get; set; }

            // Earnings (Taxable_*)
            public decimal Taxable_Wages { get; set; }
            public decimal Taxable_Commissions { get; set; }
            public decimal Taxable_Allowances { get; set; }
            public decimal Taxable_Tips { get; set; }
            public decimal Taxable_Other { get; set; }

            // Deductions (NonTaxable_*)
            public decimal NonTaxable_N401Income { get; set; }
            public decimal NonTaxable_OtherRetirement { get; set; }
            public decimal NonTaxable_Reimbursement { get; set; }
            public decimal NonTaxable_Cafeteria { get; set; }
            public decimal NonTaxable_HealthPlan { get; set; }
            public decimal NonTaxable_CharityContribution { get; set; }
            public decimal NonTaxable_SavingProgram { get; set; }

            // Employee Taxes/Billing (Deductions_*)
            public decimal Deductions_Withholding { get; set; }
            public decimal Deductions_SocialSecurity { get; set; }
            public decimal Deductions_Medicare { get; set; }
            public decimal Deductions_MedicarePlus { get; set; }
            public decimal Deductions_FICA { get; set; }
            public decimal Deductions_Disability { get; set; }
            public decimal Deductions_Chauffeur { get; set; }
            /// <summary>
            /// Summed like the money fields, so the entry holds the total across all of that year's
            /// payrolls for the employee.
            /// </summary>
            public decimal Deductions_TotalWeeks { get; set; }
            public decimal Deductions_Other { get; set; }
        }

        /// <summary>
        /// The Map and Reduce lambdas are translated into the server-side index definition rather
        /// than run in this process, so only constructs RavenDB can translate belong in them.
        /// </summary>
        public PayrollYearSummationReducer()
        {
            Map = payrolls => from p in payrolls
                              select new
                              {
                                  // Flattening into prefixed top-level names lets the reduce step
                                  // and the Result class address each nested amount as its own
                                  // field.
                                  EmployeeId = p.EmployeeId,
                                  CompanyId = p.CompanyId,
                                  Year = p.PayDate.Year,
                                  
                                  // Informational
                                  Informational_CODA401K = p.Informational.CODA401K,
                                  Informational_Law324 = p.Informational.Law324,

                                  // Earnings (Taxable_*)
                                  Taxable_Wages = p.Taxable.Wages,
                                  Taxable_Commissions = p.Taxable.Commissions,
                                  Taxable_Allowances = p.Taxable.Allowances,
                                  Taxable_Tips = p.Taxable.Tips,
                                  Taxable_Other = p.Taxable.Other,

                                  // Deductions (NonTaxable_*)
                                  NonTaxable_N401Income = p.NonTaxable.N401Income,
                                  NonTaxable_OtherRetirement = p.NonTaxable.OtherRetirement,
                                  NonTaxable_Reimbursement = p.NonTaxable.Reimbursement,
                                  NonTaxable_Cafeteria = p.NonTaxable.Cafeteria,
                                  NonTaxable_HealthPlan = p.NonTaxable.HealthPlan,
                                  NonTaxable_CharityContribution = p.NonTaxable.CharityContribution,
                                  NonTaxable_SavingProgram = p.NonTaxable.SavingProgram,

                                  // Employee Taxes/Billing (Deductions_*)
                                  Deductions_Withholding = p.Deductions.Withholding,
                                  Deductions_SocialSecurity = p.Deductions.SocialSecurity,
                                  Deductions_Medicare = p.Deductions.Medicare,
                                  Deductions_MedicarePlus = p.Deductions.MedicarePlus,
                                  Deductions_FICA = p.Deductions.FICA,
                                  Deductions_Disability = p.Deductions.Disability,
                                  Deductions_Chauffeur = p.Deductions.Chauffeur,
                                  Deductions_TotalWeeks = p.Deductions.TotalWeeks,
                                  Deductions_Other = p.Deductions.Other
                              };

            // RavenDB may feed Reduce its own earlier output as well as fresh map rows, so the
            // output must keep the same fields as the map output and the aggregation must give the
            // same total however rows are batched; Sum over decimals does. Example: two 2021
            // payrolls for one employee at one company with Taxable_Wages 1000 and 1500 reduce to
            // a single 2021 entry with 2500. A third payroll for the same employee under another
            // CompanyId stays in a separate entry.
            Reduce = results => from r in results
                                group r by new { r.CompanyId, r.EmployeeId, r.Year } into g
                                select new
                                {
                                    // Key values are copied back out of g.Key so a reduced row
                                    // still carries the fields it is grouped on, which a later
                                    // re-reduce needs to group it again.
                                    EmployeeId = g.Key.EmployeeId,
                                    CompanyId = g.Key.CompanyId,
                                    Year = g.Key.Year,
                                    
                                    // Informational
                                    Informational_CODA401K = g.Sum(s => s.Informational_CODA401K),
                                    Informational_Law324 = g.Sum(s => s.Informational_Law324),

                                    // Earnings (Taxable_*)
                                    Taxable_Wages = g.Sum(s => s.Taxable_Wages),
                                    Taxable_Commissions = g.Sum(s => s.Taxable_Commissions),
                                    Taxable_Allowances = g.Sum(s => s.Taxable_Allowances),
                                    Taxable_Tips = g.Sum(s => s.Taxable_Tips),
                                    Taxable_Other = g.Sum(s => s.Taxable_Other),

                                    // Deductions (NonTaxable_*)
                                    NonTaxable_N401Income = g.Sum(s => s.NonTaxable_N401Income),
                                    NonTaxable_OtherRetirement = g.Sum(s => s.NonTaxable_OtherRetirement),
                                    NonTaxable_Reimbursement = g.Sum(s => s.NonTaxable_Reimbursement),
                                    NonTaxable_Cafeteria = g.Sum(s => s.NonTaxable_Cafeteria),
                                    NonTaxable_HealthPlan = g.Sum(s => s.NonTaxable_HealthPlan),
                                    NonTaxable_CharityContribution = g.Sum(s => s.NonTaxable_CharityContribution),
                                    NonTaxable_SavingProgram = g.Sum(s => s.NonTaxable_SavingProgram),

                                    // Employee Taxes/Billing (Deductions_*)
                                    Deductions_Withholding = g.Sum(s => s.Deductions_Withholding),
                                    Deductions_SocialSecurity = g.Sum(s => s.Deductions_SocialSecurity),
                                    Deductions_Medicare = g.Sum(s => s.Deductions_Medicare),
                                    Deductions_MedicarePlus = g.Sum(s => s.Deductions_MedicarePlus),
                                    Deductions_FICA = g.Sum(s => s.Deductions_FICA),
                                    Deductions_Disability = g.Sum(s => s.Deductions_Disability),
                                    Deductions_Chauffeur = g.Sum(s => s.Deductions_Chauffeur),
                                    Deductions_TotalWeeks = g.Sum(s => s.Deductions_TotalWeeks),
                                    Deductions_Other = g.Sum(s => s.Deductions_Other)
                                };


        }
    }
}
