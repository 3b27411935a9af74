/*
 * Adjusts a payroll summary for W-2 PR reporting and maps it, together with the employee, onto
 * W2Data. The three Adjust methods change the Payroll passed in and return that same object.
 * MapToW2 reads the adjusted taxable, Law324 and ExemptTips fields and computes wages, totals and
 * Medicare through CalculateW2. Any adjustment meant to show on the form must therefore run before
 * MapToW2.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using System;
using System.Linq;
using RalmeVia.Module.PRPay22.Infrastructure.Calculations;

namespace RalmeVia.Module.PRPay22.Infrastructure.Helpers.W2
{
    public static class PayrollHelper
    {
        public static Payroll AdjustCafeteria(Payroll payrollSummary, Company company)
        {
            // With the company preference on, cafeteria is added into taxable wages.
            // NonTaxable.Cafeteria is left unchanged, so a second call adds it again.
            payrollSummary.Taxable.Wages = company.Preferences.Payroll.IncludeCafeteriaW2PR ? (payrollSummary.Taxable.Wages + payrollSummary.NonTaxable.Cafeteria) : payrollSummary.Taxable.Wages;
            return payrollSummary;
        }

        public static Payroll AdjustExemptSalaries(Employee employee, Payroll payroll)
        {
            // Employees with no W2PR record or a blank exempt code are returned unchanged.
            if (employee.W2PR == null || string.IsNullOrWhiteSpace(employee.W2PR.ExemptCode))
            {
                return payroll;
            }

            if (employee.W2PR.ExemptCode == "E")
            {
                // For code "E" with taxable pay over 40000, exactly 40000 is recorded as Law324.
                // That amount is then removed from the taxable categories in the order Other,
                // Tips, Allowances, Commissions, Wages, stopping once it is used up.
                if (payroll.Taxable.Sum() > 40000)
                {
                    var exemptSalaryAmount = (decimal)40000;
                    payroll.Informational.Law324 = 40000; ;

                    //Reduce Other from Taxable
                    var exemptOther = payroll.Taxable.Other;
                    // Each category drops to zero if the remaining exempt amount covers it,
                    // otherwise to the excess. Example: Other 5000, Tips 1000, Allowances 0,
                    // Commissions 0, Wages 50000. Remaining goes 40000 → 35000 → 34000 → 34000 →
                    // 34000, and Wages ends at 16000.
                    payroll.Taxable.Other = exemptSalaryAmount - payroll.Taxable.Other >= 0 ? 0 : Math.Abs(exemptSalaryAmount - payroll.Taxable.Other);
                    exemptSalaryAmount -= exemptOther;

                    if (exemptSalaryAmount <= 0)
                    {
                        return payroll;
                    }
                    
                    //Adjust tips
                    var exemptTips = payroll.Taxable.Tips;
                    payroll.Taxable.Tips = exemptSalaryAmount - payroll.Taxable.Tips >= 0 ? 0 : Math.Abs(exemptSalaryAmount - payroll.Taxable.Tips);
                    // ExemptTips records only the part of tips removed, for use in SSTips by
                    // MapToW2.
                    payroll.Informational.ExemptTips = exemptTips - payroll.Taxable.Tips;
                    exemptSalaryAmount -= exemptTips;

                    if (exemptSalaryAmount <= 0)
                    {
                        return payroll;
                    }

                    //Adjust allowances
                    var exemptAllowances = payroll.Taxable.Allowances;
                    payroll.Taxable.Allowances = exemptSalaryAmount - payroll.Taxable.Allowances >= 0 ? 0 : Math.Abs(exemptSalaryAmount - payroll.Taxable.Allowances);
                    exemptSalaryAmount -= exemptAllowances;

                    if (exemptSalaryAmount <= 0)
                    {
                        return payroll;
                    }

                    //Adjust Commissions
                    var exemptCommissions = payroll.Taxable.Commissions;
                    payroll.Taxable.Commissions = exemptSalaryAmount - payroll.Taxable.Commissions >= 0 ? 0 : Math.Abs(exemptSalaryAmount - payroll.Taxable.Commissions);
                    exemptSalaryAmount -= exemptCommissions;

                    if (exemptSalaryAmount <= 0)
                    {
                        return payroll;
                    }

                    //Adjust wages
                    var exemptWages = payroll.Taxable.Wages;
                    payroll.Taxable.Wages = exemptSalaryAmount - payroll.Taxable.Wages >= 0 ? 0 : Math.Abs(exemptSalaryAmount - payroll.Taxable.Wages);
                    exemptSalaryAmount -= exemptWages;

                    if (exemptSalaryAmount <= 0)
                    {
                        return payroll;
                    }

                    // Reached when the five categories together absorb less than 40000 even though
                    // Taxable.Sum exceeded it.
                    throw new Exception("Money still remaining from exempt salaries.");
                }

                // At or below 40000 with code "E", the whole taxable sum becomes Law324, tips are
                // also recorded as exempt, and every category is zeroed.
                payroll.Informational.Law324 = payroll.Taxable.Sum();
                payroll.Informational.ExemptTips = payroll.Taxable.Tips;

                payroll.Taxable.Wages = 0;
                payroll.Taxable.Commissions = 0;
                payroll.Taxable.Allowances = 0;
                payroll.Taxable.Tips = 0;
                payroll.Taxable.Other = 0;
            }
            else
            {
                // For any other non-blank code, the Law324 amount already on the payroll is
                // subtracted from wages; it is not recomputed here.
                payroll.Taxable.Wages = payroll.Taxable.Wages - payroll.Informational.Law324;
                return payroll;
            }
            return payroll;
        }

        public static W2Data MapToW2(Payroll payroll, Employee employee, Application app)
        {
            // Names longer than 15 characters (first) or 20 (last) are cut and then trimmed, so a
            // cut at a space leaves no trailing blank.
            var fName = employee.FirstName.Length > 15 ? employee.FirstName.Substring(0, 15).Trim() : employee.FirstName;
            var lName = string.Empty;
            if (string.IsNullOrWhiteSpace(employee.SecondLastName))
            {
                lName = employee.LastName.Length > 20 ? employee.LastName.Substring(0, 20).Trim() : employee.LastName;
            }
            else
            {
                // Example: "Castellanos" and "Villanueva" join to 22 characters and are cut to
                // "Castellanos Villanue".
                lName = employee.LastName + " " + employee.SecondLastName;
                lName = lName.Length > 20 ? lName.Substring(0, 20).Trim() : lName.Trim();
            }

            var w2 = new W2Data
            {
                EmployeeId = employee.Id,
                EmployeeFirstName = fName,
                EmployeeLastName = lName
            };

            //Map payroll data
            w2.EmployeeAddress = employee.PostalAddress ?? employee.PhysicalAddress;
            w2.EmployeeNumber = employee.EmployeeNo;
            w2.EmployeeSocialSecurity = employee.SSN;
            w2.EmployeeLocation = employee.Location;
            w2.InactiveEmployee = employee.IsInactive;
            w2.HealthPlan = payroll.NonTaxable.HealthPlan;
            w2.CharityContribution = payroll.NonTaxable.CharityContribution;
            w2.Commissions = payroll.Taxable.Commissions;
            w2.Allowances = payroll.Taxable.Allowances;
            w2.Tips = payroll.Taxable.Tips;
            w2.Reimbursement = payroll.NonTaxable.Reimbursement;
            w2.Withholding = payroll.Deductions.Withholding;
            w2.OtherRetirement = payroll.NonTaxable.OtherRetirement;
            w2.CODA401K = payroll.Informational.CODA401K;
            w2.Law324 = payroll.Informational.Law324;
            // Unlike AdjustExemptSalaries, this reads W2PR without a null check, so the employee
            // must have a W2PR record.
            w2.ExemptSalaryCode = employee.W2PR.ExemptCode;
            w2.SavingProgram = payroll.NonTaxable.SavingProgram;
            w2.SocialSecurity = payroll.Deductions.SocialSecurity;
            // Adds back the tips moved out by the exempt adjustment, so social security tips show
            // the full tip amount.
            w2.SSTips = payroll.Taxable.Tips + payroll.Informational.ExemptTips;
            w2.UncollectedSSTaxTips = 0;
            w2.UncollectedMCTaxTips = 0;

            var exempt = employee.W2PR.ExemptCode != null && employee.W2PR.ExemptCode == "E";

            w2.Wages = CalculateW2.CalculateWages(payroll);
            w2.Total = CalculateW2.CalculateTotal(payroll);
            // The social security wage base comes from application settings and is cast to decimal
            // for the calculation.
            w2.SocialSecurityWages = CalculateW2.CalculateSocialSecurityWages(payroll, (decimal)app.Payroll.Values.SSMaximumBaseWage, exempt);
            w2.MedicareWages = CalculateW2.CalculateMedicareWages(payroll, exempt);

            w2.Medicare = CalculateW2.CalculateMedicareTax(payroll);

            return w2;
        }

        public static Payroll AdjustMaxAmounts(Application app, Payroll mapped, Company company)
        {
            //Adjust CODA401K
            if (mapped.Informational.CODA401K > (decimal)app.Payroll.Values.CODAPlansMaximumAmount)
            {
                // CODA401K above the configured maximum is clamped to it. For example, a maximum
                // of 15000 turns 18000 into 15000, while lower values stay as they are.
                mapped.Informational.CODA401K = (decimal)app.Payroll.Values.CODAPlansMaximumAmount;
            }

            return mapped;
        }
    }
}
