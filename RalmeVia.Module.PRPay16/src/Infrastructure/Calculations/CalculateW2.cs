/*
 * Builds the figures for an employee's W-2 from a payroll summary through a chain of steps that
 * each change the shared Total result and return the same instance. The constructor maps the
 * Payroll into a CalculateW2Result, and the later steps read values that earlier steps wrote, so
 * call order matters. AdjustCodaMaxAmounts caps CODA401K before CalculateWages subtracts it, and
 * ValidateBirthDateAndCodeE may remove the E exempt code that CalculateWages and
 * AdjustExemptSalaries test. AdjustExemptSalaries sets Law324 and ExemptTips, which the Social
 * Security, Medicare and tips steps then use. The static UpdateTotals recomputes totals directly
 * on a stored W2 instead of on Total.
 */
using AutoMapper;
using RalmeVia.Module.PRPay16.Data.Entities;
using RalmeVia.Utils.Extensions;
using System;

namespace RalmeVia.Module.PRPay16.Infrastructure.Calculations
{
    public class CalculateW2
    {
        public CalculateW2Result Total { get; }

        /// <summary>
        /// Uses AutoMapper's static Mapper, so the Payroll to CalculateW2Result map must already be
        /// configured or this call throws.
        /// </summary>
        public CalculateW2(Payroll payrollSummary)
        {
            Total = Mapper.Map<Payroll, CalculateW2Result>(payrollSummary);
        }

        /// <summary>
        /// Lowers CODA401K to the application's plan maximum when it exceeds it; with a maximum of
        /// 15000, a value of 16000 becomes 15000 and 14000 is left alone.
        /// </summary>
        public CalculateW2 AdjustCodaMaxAmounts(Application application, Company company)
        {
            if (Total.Informational.CODA401K > (decimal)application.Payroll.Values.CODAPlansMaximumAmount)
                Total.Informational.CODA401K = (decimal)application.Payroll.Values.CODAPlansMaximumAmount;

            return this;
        }

        /// <summary>
        /// Changes the employee entity itself. Without an upper-case E in the exempt code, the
        /// birth date is cleared. With one, the E survives only when the age falls between 16 and
        /// 26 inclusive; otherwise every E is removed and the birth date is cleared.
        /// </summary>
        public CalculateW2 ValidateBirthDateAndCodeE(Application application, Employee employee)
        {
            if (string.IsNullOrWhiteSpace(employee.W2PR.ExemptCode) || !employee.W2PR.ExemptCode.Contains("E"))
            {
                employee.BirthDate = default(DateTime?);
                return this;
            }

            // The age is the application year minus the birth year, ignoring month and day; a
            // missing birth date counts as year 1, which gives an age far above 26 and drops the
            // E, and a non-numeric Year throws.
            var age = int.Parse(application.Year) - employee.BirthDate.GetValueOrDefault().Year;
            if (age < 16 || age > 26)
            {
                employee.W2PR.ExemptCode = employee.W2PR.ExemptCode.Replace("E", string.Empty);
                employee.BirthDate = default(DateTime?);
            }

            return this;
        }

        /// <summary>
        /// Folds Other into Wages, takes out the 401(k) amounts, optionally adds cafeteria, then
        /// runs the exempt-salary adjustment.
        /// </summary>
        public CalculateW2 CalculateWages(Company company, Employee employee)
        {
            // With no wages and no other income, the method returns before AdjustExemptSalaries,
            // so Law324 and ExemptTips keep their mapped values.
            if ((Total.Taxable.Wages + Total.Taxable.Other) == decimal.Zero)
            {
                Total.Taxable.Wages = decimal.Zero;
                return this;
            }

            var other = Total.Taxable.Other;
            // For E-coded employees Other is not added here, because AdjustExemptSalaries consumes
            // it first.
            if (employee.W2PR?.ExemptCode != null && employee.W2PR.ExemptCode.ToUpper().Contains("E"))
                other = 0;

            // Example: Wages 30000, Other 2000, N401Income 1000 and CODA401K 500 give 30000 + 2000
            // − 1500 = 30500.
            Total.Taxable.Wages += other - (Total.NonTaxable.N401Income + Total.Informational.CODA401K);

            if (company.Preferences.Payroll.IncludeCafeteriaW2PR)
                Total.Taxable.Wages += Total.NonTaxable.Cafeteria;

            AdjustExemptSalaries(employee);

            return this;
        }

        /// <summary>
        /// Only the E code changes the buckets. Other codes subtract the existing Law324 from
        /// Wages, and an empty code or a missing W2PR changes nothing.
        /// </summary>
        private void AdjustExemptSalaries(Employee employee)
        {
            if (employee.W2PR == null || string.IsNullOrWhiteSpace(employee.W2PR.ExemptCode))
                return;

            if (employee.W2PR?.ExemptCode != null && employee.W2PR.ExemptCode.ToUpper().Contains("E"))
            {
                // Above 40000, Law324 is fixed at 40000 and that amount is taken out of Other,
                // Tips, Allowances, Commissions and Wages in that order until it is used up.
                if (Total.Taxable.Sum() > 40000)
                {
                    var descuento = 40000m;
                    Total.Informational.Law324 = 40000m;

                    var before = Total.Taxable.Other;
                    // Each step lowers the bucket by what is left, to no less than zero, and then
                    // reduces what is left by the bucket's old value. Example: Other 5000, Tips
                    // 10000, no Allowances or Commissions, and Wages 40000 leave 35000 after
                    // Other, 25000 after Tips, then Wages = 15000, and the method returns.
                    Total.Taxable.Other = (descuento - Total.Taxable.Other) >= 0m ? 0m : Math.Abs(descuento - Total.Taxable.Other);
                    descuento = descuento - before;
                    if (descuento <= 0m) return;

                    before = Total.Taxable.Tips;
                    Total.Taxable.Tips = (descuento - Total.Taxable.Tips) >= 0m ? 0m : Math.Abs(descuento - Total.Taxable.Tips);
                    // Records how much of the tips was absorbed, which the Social Security steps
                    // later subtract and add back.
                    Total.Informational.ExemptTips = before - Total.Taxable.Tips;
                    descuento = descuento - before;
                    if (descuento <= 0m) return;

                    before = Total.Taxable.Allowances;
                    Total.Taxable.Allowances = (descuento - Total.Taxable.Allowances) >= 0m ? 0m : Math.Abs(descuento - Total.Taxable.Allowances);
                    descuento = descuento - before;
                    if (descuento <= 0m) return;

                    before = Total.Taxable.Commissions;
                    Total.Taxable.Commissions = (descuento - Total.Taxable.Commissions) >= 0m ? 0m : Math.Abs(descuento - Total.Taxable.Commissions);
                    descuento = descuento - before;
                    if (descuento <= 0m) return;

                    before = Total.Taxable.Wages;
                    Total.Taxable.Wages = (descuento - Total.Taxable.Wages) >= 0m ? 0m : Math.Abs(descuento - Total.Taxable.Wages);
                    descuento = descuento - before;
                    if (descuento <= 0m) return;

                    // Reached only if part of the 40000 is still left after Wages has been
                    // emptied.
                    throw new Exception("Money still remaining from exempt salaries.");
                }
                else
                {
                    // At or below 40000, the whole taxable amount becomes Law324 exempt income,
                    // all tips count as exempt, and every taxable bucket is zeroed.
                    Total.Informational.Law324 = Total.Taxable.Sum();
                    Total.Informational.ExemptTips = Total.Taxable.Tips;
                    Total.Taxable.Wages = decimal.Zero;
                    Total.Taxable.Commissions = decimal.Zero;
                    Total.Taxable.Allowances = decimal.Zero;
                    Total.Taxable.Tips = decimal.Zero;
                    Total.Taxable.Other = decimal.Zero;
                }
            }
            else
            {
                // Employees without the E code have any mapped Law324 taken out of taxable wages.
                Total.Taxable.Wages = Total.Taxable.Wages - Total.Informational.Law324;
            }
        }

        /// <summary>
        /// Adds the four taxable buckets and leaves out Other.
        /// </summary>
        public CalculateW2 CalculateHaciendaTotal()
        {
            Total.HaciendaTotals = Total.Taxable.Wages + Total.Taxable.Allowances + Total.Taxable.Commissions + Total.Taxable.Tips;
            return this;
        }

        public CalculateW2 CalculateSocialSecurityWages(Application application, Company company)
        {
            // Adds back the 401(k) amounts and Law324 income removed from wages. ExemptTips is
            // subtracted because Law324 already contains the exempt tips, and taxable tips are
            // left out of these wages. The result is capped at the application's Social Security
            // wage base.
            Total.SocialSecurityWages = Total.Taxable.Wages +
                  (Total.NonTaxable.N401Income + Total.Informational.CODA401K) +
                  Total.Informational.Law324 - Total.Informational.ExemptTips +
                  Total.Taxable.Allowances + Total.Taxable.Commissions;

            if (company.Preferences.Payroll.IncludeCafeteriaW2PR)
                Total.SocialSecurityWages -= Total.NonTaxable.Cafeteria;

            if (Total.SocialSecurityWages > (decimal)application.Payroll.Values.SSMaximumBaseWage)
                Total.SocialSecurityWages = (decimal)application.Payroll.Values.SSMaximumBaseWage;

            return this;
        }

        public CalculateW2 CalculateMedicareWages(Company company)
        {
            // Unlike Social Security wages, this adds taxable tips, keeps the full Law324 with no
            // exempt-tip subtraction, and has no cap.
            Total.MedicareWages = Total.Taxable.Wages +
                (Total.NonTaxable.N401Income + Total.Informational.CODA401K) +
                Total.Informational.Law324 + Total.Taxable.Tips + Total.Taxable.Allowances + Total.Taxable.Commissions;

            if (company.Preferences.Payroll.IncludeCafeteriaW2PR)
                Total.MedicareWages -= Total.NonTaxable.Cafeteria;

            return this;
        }

        public CalculateW2 CalculateMedicareTax()
        {
            Total.MedicareTax = Total.Deductions.Medicare + Total.Deductions.MedicarePlus;
            return this;
        }

        public CalculateW2 CalculateSocialSecurityTips()
        {
            // Taxable tips plus the exempt tips moved into Law324, which restores the tips total
            // from before AdjustExemptSalaries.
            Total.SocialSecurityTips = Total.Taxable.Tips + Total.Informational.ExemptTips;
            return this;
        }

        /// <summary>
        /// Dereferences employee.W2PR directly, so an employee without W2PR throws here.
        /// </summary>
        public CalculateW2 SplitExemptSalaryCodes(Employee employee)
        {
            var codes = ExemptCodeSplitter(employee.W2PR.ExemptCode);
            Total.ExemptSalaryCode = codes?[0];
            Total.ExemptSalaryCodeA = codes?[1];
            return this;
        }

        /// <summary>
        /// Splits an exempt code into a primary and a secondary part: an empty code gives two empty
        /// strings, and a one-letter code goes first with an empty second.
        /// </summary>
        private string[] ExemptCodeSplitter(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
                return new string[] { string.Empty, string.Empty };

            if (code.Length == 1)
                return new string[] { code, string.Empty };

            // Matches exactly and is case-sensitive. E or F is moved first with the A/B letters
            // second, "AB" splits into A and B, and any other combination, such as "EA", falls
            // through to two empty strings.
            switch (code)
            {
                case "AB": return new string[] { "A", "B" };
                case "AE": return new string[] { "E", "A" };
                case "AF": return new string[] { "F", "A" };
                case "BE": return new string[] { "E", "B" };
                case "BF": return new string[] { "F", "B" };
                case "ABE": return new string[] { "E", "AB" };
                case "ABF": return new string[] { "F", "AB" };
            }

            return new string[] { string.Empty, string.Empty };
        }

        /// <summary>
        /// Fits the names to fixed widths: up to 15 characters for the first name, a one-letter
        /// middle initial, and up to 20 characters for the last name.
        /// </summary>
        public CalculateW2 SplitEmployeeName(Employee employee)
        {
            var firstName = employee.FirstName.Length > 15 ? employee.FirstName.Substring(0, 15).Trim() : employee.FirstName;
            var middleName = string.IsNullOrWhiteSpace(employee.MiddleName) ? string.Empty : employee.MiddleName.Length > 1 ? employee.MiddleName.Substring(0, 1).Trim() : employee.MiddleName.Trim();

            string lastName;
            if (string.IsNullOrWhiteSpace(employee.SecondLastName))
                lastName = employee.LastName.Length > 20 ? employee.LastName.Substring(0, 20).Trim() : employee.LastName;
            else
            {
                // The two surnames are joined with a space before the 20-character cut, so a
                // 12-letter and a 10-letter surname (23 characters) keep only their first 20.
                lastName = (employee.LastName + " " + employee.SecondLastName);
                lastName = lastName.Length > 20 ? lastName.Substring(0, 20).Trim() : lastName.Trim();
            }

            Total.EmployeeName = firstName;
            Total.EmployeeMiddleName = middleName;
            Total.EmployeeLastName = lastName;

            return this;
        }

        /// <summary>
        /// Recomputes the totals on a saved W2 using the application's limits. Unlike the instance
        /// steps, it adds Law324A and CODA401K into both wage figures, and only the total and the
        /// Medicare wages pass through RoundAway(2).
        /// </summary>
        public static W2 UpdateTotals(W2 w2, Application app)
        {
            if (w2.Data.CODA401K > (decimal)app.Payroll.Values.CODAPlansMaximumAmount)
                w2.Data.CODA401K = (decimal)app.Payroll.Values.CODAPlansMaximumAmount;

            w2.Data.Total = (w2.Data.Wages + w2.Data.Commissions + w2.Data.Allowances + w2.Data.Tips).RoundAway(2);
            var ssWages = (w2.Data.Wages + w2.Data.Law324 + w2.Data.Law324A + w2.Data.Allowances + w2.Data.Commissions + w2.Data.CODA401K);
            w2.Data.SocialSecurityWages = ssWages > (decimal)app.Payroll.Values.SSMaximumBaseWage ? (decimal)app.Payroll.Values.SSMaximumBaseWage : ssWages;
            w2.Data.MedicareWages = (w2.Data.Wages + w2.Data.Law324 + w2.Data.Law324A + w2.Data.Allowances + w2.Data.Commissions + w2.Data.Tips + w2.Data.CODA401K).RoundAway(2);

            // When the code is exactly "E", SSTips is left with whatever value it already had.
            if (w2.Data.ExemptSalaryCode != "E")
                w2.Data.SSTips = w2.Data.Tips.RoundAway(2);

            return w2;
        }
    }

    /// <summary>
    /// Carries the mapped Payroll figures plus the derived W-2 fields that the CalculateW2 steps
    /// fill in.
    /// </summary>
    public class CalculateW2Result : Payroll
    {
        public decimal HaciendaTotals { get; set; }
        public string ExemptSalaryCode { get; set; }
        public string ExemptSalaryCodeA { get; set; }
        public decimal SocialSecurityWages { get; set; }
        public decimal SocialSecurityTips { get; set; }
        public decimal MedicareWages { get; set; }
        public decimal MedicareTax { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeMiddleName { get; set; }
        public string EmployeeLastName { get; set; }
    }
}
