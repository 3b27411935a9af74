/*
 * Works out an employee's W-2 figures from one year's payroll summary. The constructor copies the
 * payroll into a CalculateW2Result, and each chained instance step rewrites fields of that shared
 * Total and returns the same object. The order of the steps matters: CalculateWages sets Law324,
 * ExemptSalaryA and ExemptTips, and the social security, Medicare, tips and Hacienda steps then
 * read those values. The static members compute the same kinds of figures directly from a stored
 * W2 or a single Payroll, with no shared state.
 */
using System;
using AutoMapper;
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Utils.Extensions;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculateW2
    {
        /// <summary>
        /// The one result that every instance step mutates. The steps are not idempotent: calling
        /// CalculateWages a second time subtracts the 401 amounts from Wages again.
        /// </summary>
        public CalculateW2Result Total { get; }

        public CalculateW2(Payroll payrollSummary)

        {
            // AutoMapper's static Mapper must already hold a map from Payroll to
            // CalculateW2Result, or this call throws.
            Total = Mapper.Map<Payroll, CalculateW2Result>(payrollSummary);
        }

        /// <summary>
        /// Caps CODA401K at the application's plan maximum. For example, 16000 against a maximum of
        /// 15000 becomes 15000. CalculateWages subtracts whatever CODA401K holds when it runs, so
        /// capping before it changes Wages.
        /// </summary>
        public CalculateW2 AdjustCodaMaxAmounts(Application application, Company company)
        {
            if (Total.Informational.CODA401K > (decimal)application.Payroll.Values.CODAPlansMaximumAmount)
            {
                Total.Informational.CODA401K = (decimal)application.Payroll.Values.CODAPlansMaximumAmount;
            }
            return this;
        }

        /// <summary>
        /// Changes the Employee entity itself, not Total. The birth date is cleared unless the
        /// exempt code holds "E", and "E" is kept only for ages 16 through 26.
        /// </summary>
        public CalculateW2 ValidateBirthDateAndCodeE(Application application, Employee employee)
        {
            if (string.IsNullOrWhiteSpace(employee.W2PR.ExemptCode) || !employee.W2PR.ExemptCode.Contains("E"))
            {
                employee.BirthDate = null;
            }
            else
            {
                var workYear = int.Parse(application.Year);
                // Age is the work year minus the birth year, ignoring month and day. A missing
                // birth date counts as year 1, so the age falls outside the range and "E" is
                // dropped. int.Parse throws if application.Year is not a number.
                var age = workYear - employee.BirthDate.GetValueOrDefault().Year;
                if (age < 16 || age > 26)
                {
                    employee.W2PR.ExemptCode = employee.W2PR.ExemptCode.Replace("E", string.Empty);
                    employee.BirthDate = null;
                }
            }

            return this;
        }

        public CalculateW2 CalculateWages(Company company, Employee employee)
        {
            // When Wages and Other cancel out, for example 500 and -500, Wages becomes 0 and
            // AdjustExemptSalaries is skipped entirely.
            if (Total.Taxable.Wages + Total.Taxable.Other == 0)
            {
                Total.Taxable.Wages = 0;
                return this;
            }

            var exemptSalary = Total.Taxable.Other;
            // Here "E" is matched without regard to case; with an E code, Other is not counted in
            // wages.
            if (employee.W2PR?.ExemptCode != null && employee.W2PR.ExemptCode.ToUpper().Contains("E"))
            {
                exemptSalary = 0.0m;
            }

            // For example, Wages 30000, Other 2000, N401Income 1000 and CODA401K 1500 give 30000 +
            // 2000 - 2500 = 29500.
            Total.Taxable.Wages = Total.Taxable.Wages + exemptSalary - (Total.NonTaxable.N401Income + Total.Informational.CODA401K);

            if (company.Preferences.Payroll.IncludeCafeteriaW2PR)
            {
                Total.Taxable.Wages += Total.NonTaxable.Cafeteria;
            }

            AdjustExemptSalaries(employee);

            return this;
        }

        /// <summary>
        /// Moves the exempt part of the taxable buckets into Law324, ExemptTips and ExemptSalaryA,
        /// based on the trimmed exempt code.
        /// </summary>
        void AdjustExemptSalaries(Employee employee)
        {
            if (employee.W2PR == null || string.IsNullOrWhiteSpace(employee.W2PR.ExemptCode)) return;

            var exemptCode = employee.W2PR.ExemptCode.Trim();

            if (employee.W2PR?.ExemptCode != null && employee.W2PR.ExemptCode.ToUpper().Contains("E"))
            {
                // Codes of two or more letters, such as "AE", take ExemptSalaryA from Law324; a
                // bare "E" keeps the ExemptSalaryA mapped from the payroll.
                if (exemptCode.Length >= 2)
                    Total.ExemptSalaryA = Total.Informational.Law324;


                // Above 40000, Law324 is fixed at 40000, and that allowance is taken from Other,
                // Tips, Allowances, Commissions and Wages in turn. Each bucket keeps only what
                // exceeds the allowance that is left. For example, Other 5000, Tips 3000 and Wages
                // 45000 leave Other 0 and Tips 0 (ExemptTips 3000), with 32000 left over, so Wages
                // ends at 13000.
                if (Total.Taxable.Sum() - Total.ExemptSalaryA > 40000)
                {
                    var workingTotal = 40000.00m;
                    Total.Informational.Law324 = 40000.00m;

                    var other = Total.Taxable.Other;
                    // When the bucket is larger than the allowance, Math.Abs of the negative
                    // difference is the part left taxable.
                    Total.Taxable.Other = (workingTotal - Total.Taxable.Other) >= 0 ? 0 : Math.Abs(workingTotal - Total.Taxable.Other);
                    workingTotal = workingTotal - other;

                    if (workingTotal <= 0) return;

                    var tips = Total.Taxable.Tips;
                    Total.Taxable.Tips = workingTotal - Total.Taxable.Tips >= 0 ? 0 : Math.Abs(workingTotal - Total.Taxable.Tips);
                    Total.Informational.ExemptTips = tips - Total.Taxable.Tips;
                    workingTotal = workingTotal - tips;

                    if (workingTotal <= 0) return;

                    var allowances = Total.Taxable.Allowances;
                    Total.Taxable.Allowances = workingTotal - Total.Taxable.Allowances >= 0 ? 0 : Math.Abs(workingTotal - Total.Taxable.Allowances);
                    workingTotal = workingTotal - allowances;

                    if (workingTotal <= 0) return;

                    var commissions = Total.Taxable.Commissions;
                    Total.Taxable.Commissions = workingTotal - Total.Taxable.Commissions >= 0 ? 0 : Math.Abs(workingTotal - Total.Taxable.Commissions);
                    workingTotal = workingTotal - commissions;

                    if (workingTotal <= 0) return;

                    var wages = Total.Taxable.Wages;
                    Total.Taxable.Wages = workingTotal - Total.Taxable.Wages >= 0 ? 0 : Math.Abs(workingTotal - Total.Taxable.Wages);
                    workingTotal = workingTotal - wages;

                    // ExemptSalaryA is subtracted when the code has no "G", or when it has "G" and
                    // three or more letters; for example, "AGE" subtracts and "AG" does not. The
                    // same test recurs in the later steps.
                    if ((!exemptCode.Contains("G") || (exemptCode.Contains("G") && exemptCode.Length >= 3)))
                        Total.Taxable.Wages -= Total.ExemptSalaryA;

                    if (workingTotal <= 0) return;

                    // Reached only when the five buckets together hold less than the 40000
                    // allowance.
                    throw new Exception("Money still remaining from exempt salaries.");
                }

                // At or below 40000, all the taxable pay becomes Law324, less ExemptSalaryA under
                // the "G" rule, and every bucket is zeroed. For example, code "AE" with 30000
                // taxable and ExemptSalaryA 5000 gives Law324 25000.
                var amountToSubtract = (!exemptCode.Contains("G") || (exemptCode.Contains("G") && exemptCode.Length >= 3)) ? Total.ExemptSalaryA : 0.0m;
                Total.Informational.Law324 = Total.Taxable.Sum() - amountToSubtract;
                Total.Informational.ExemptTips = Total.Taxable.Tips;
                Total.Taxable.Wages = 0.00m;
                Total.Taxable.Commissions = 0.00m;
                Total.Taxable.Allowances = 0.00m;
                Total.Taxable.Tips = 0.00m;
                Total.Taxable.Other = 0.00m;

                return;
            }

            // For codes without "E", only ExemptSalaryA comes off Wages, again under the "G" rule.
            var amountPaid = ((!exemptCode.Contains("G") || (exemptCode.Contains("G") && exemptCode.Length >= 3)) ? Total.ExemptSalaryA : 0.00m);
            Total.Taxable.Wages -= amountPaid;
            
        }

        public CalculateW2 CalculateHaciendaTotal()
        {
            // Leaves out Taxable.Other, so this reads Wages after CalculateWages has already
            // folded Other in or dropped it.
            Total.HaciendaTotals = Total.Taxable.Wages + Total.Taxable.Allowances + Total.Taxable.Commissions + Total.Taxable.Tips; 
            return this;
        }

        public CalculateW2 CalculateSocialSecurityWages(Application application, Company company, Employee employee)
        {
            // Adds the 401 and CODA amounts back and leaves out the exempt tips. For example,
            // Wages 29500, 401 amounts 2500, ExemptTips 0, Allowances 1000 and Commissions 0 give
            // 33000 before the exempt-code additions.
            Total.SocialSecurityWages = Total.Taxable.Wages + (Total.NonTaxable.N401Income + Total.Informational.CODA401K) - Total.Informational.ExemptTips + Total.Taxable.Allowances + Total.Taxable.Commissions;
            
            if (!string.IsNullOrEmpty(employee.W2PR.ExemptCode))
            {
                var exemptCode = employee.W2PR.ExemptCode.Trim();
                
                // Law324 is added for every code except exactly "G" after trimming.
                if (exemptCode != "G") 
                    Total.SocialSecurityWages += Total.Informational.Law324;

                if ((!exemptCode.Contains("G") || (exemptCode.Contains("G") && exemptCode.Length >= 3)))
                    Total.SocialSecurityWages += Total.ExemptSalaryA;
            }

            if (company.Preferences.Payroll.IncludeCafeteriaW2PR)
            {
                Total.SocialSecurityWages -= Total.NonTaxable.Cafeteria;
            }

            // Capped at the application's social security base; Medicare wages below are not
            // capped.
            if (Total.SocialSecurityWages > (decimal)application.Payroll.Values.SSMaximumBaseWage)
            {
                Total.SocialSecurityWages = (decimal)application.Payroll.Values.SSMaximumBaseWage;
            }

            return this;
        }

        public CalculateW2 CalculateMedicareWages(Company company, Employee employee)
        {
            // Unlike social security wages, this includes taxable tips and does not subtract
            // ExemptTips.
            Total.MedicareWages = Total.Taxable.Wages + (Total.NonTaxable.N401Income + Total.Informational.CODA401K) + Total.Taxable.Tips + Total.Taxable.Allowances + Total.Taxable.Commissions;

            if (!string.IsNullOrEmpty(employee.W2PR.ExemptCode))
            {
                var exemptCode = employee.W2PR.ExemptCode.Trim();
                
                if (exemptCode != "G") 
                    Total.MedicareWages += Total.Informational.Law324;

                if ((!exemptCode.Contains("G") || (exemptCode.Contains("G") && exemptCode.Length >= 3)))
                    Total.MedicareWages += Total.ExemptSalaryA;
            }

            if (company.Preferences.Payroll.IncludeCafeteriaW2PR)
            {
                Total.MedicareWages -= Total.NonTaxable.Cafeteria;
            }

            return this;
        }

        public CalculateW2 CalculateMedicareTax()
        {
            Total.MedicareTax = Total.Deductions.Medicare + Total.Deductions.MedicarePlus;
            return this;
        }

        public CalculateW2 CalculateSocialSecurityTips()
        {
            // Counts tips that stayed taxable together with the tips AdjustExemptSalaries moved to
            // ExemptTips.
            Total.SocialSecurityTips = Total.Taxable.Tips + Total.Informational.ExemptTips;
            return this;
        }

        public CalculateW2 SplitExemptSalaryCodes(Employee employee)
        {
            // ExemptCodeSplitter always returns a two-element array; ExemptSalaryCode takes the
            // first element and ExemptSalaryCodeA the second.
            var codeSplitted = ExemptCodeSplitter(employee.W2PR.ExemptCode);
            Total.ExemptSalaryCode = codeSplitted?[0] ;
            Total.ExemptSalaryCodeA = codeSplitted?[1] ;

            return this;
        }

        /// <summary>
        /// A single letter stays as the first part. The listed combinations move E, F or G (or EG,
        /// FG) first, except "AB", "EG" and "FG", which keep their letter order. For example, "ABE"
        /// gives "E" and "AB". Any code not listed, including a different letter order or a
        /// lowercase code, gives two empty parts.
        /// </summary>
        string[] ExemptCodeSplitter(string code)
        {
            if (string.IsNullOrWhiteSpace(code)) return new []{string.Empty, string.Empty};

            if (code.Length == 1)
            {
                return new []{code, string.Empty};
            }

            switch (code)
            {
                case "AB":
                    return new []{"A", "B"};
                case "AE":
                    return new []{"E", "A"};
                case "AF":
                    return new []{"F", "A"};
                case "AG":
                    return new []{"G", "A"};
                case "BE":
                    return new []{"E", "B"};
                case "BF":
                    return new []{"F", "B"};
                case "BG":
                    return new []{"G", "B"};
                case "CE":
                    return new []{"E", "C"};
                case "CF":
                    return new []{"F", "C"};
                case "CG":
                    return new []{"G", "C"};
                case "DE":
                    return new []{"E", "D"};
                case "DF":
                    return new []{"F", "D"};
                case "DG":
                    return new []{"G", "D"};
                case "EG":
                    return new []{"E", "G"};
                case "FG":
                    return new []{"F", "G"};
                case "ABE":
                    return new []{"E", "AB"};
                case "ABF":
                    return new []{"F", "AB"};
                case "AGE":
                    return new []{"E", "AG"};
                case "AGF":
                    return new []{"F", "AG"};
                case "BGE":
                    return new []{"E", "BG"};
                case "BGF":
                    return new []{"F", "BG"};
                case "ABEG":
                    return new []{"EG", "AB"};
                case "ABFG":
                    return new []{"FG", "AB"};
                default:
                    return new []{string.Empty, string.Empty};
            }
        }

        public CalculateW2 SplitEmployeeName(Employee employee)
        {
            // The first name is cut to 15 characters and the middle name to its initial. The last
            // name, joined with the second last name when there is one, is cut to 20 characters.
            // Trim removes a space left at the cut; an uncut first name is not trimmed.
            var name = employee.FirstName.Length > 15 ? employee.FirstName.Substring(0, 15).Trim() : employee.FirstName;
            var middleName = string.IsNullOrWhiteSpace(employee.MiddleName) ? string.Empty :
                employee.MiddleName.Length > 1 ? employee.MiddleName.Substring(0, 1).Trim() : employee.MiddleName;
            string lastName;
            if (string.IsNullOrWhiteSpace(employee.SecondLastName))
            {
                lastName = employee.LastName.Length > 20 ? employee.LastName.Substring(0, 20).Trim() : employee.LastName;
            }
            else
            {
                lastName = employee.LastName + " " + employee.SecondLastName;
                lastName = lastName.Length > 20 ? lastName.Substring(0, 20).Trim() : lastName.Trim();
            }

            Total.EmployeeName = name;
            Total.EmployeeMiddleName = middleName;
            Total.EmployeeLastName = lastName;
            return this;
        }

        /// <summary>
        /// Recomputes the derived totals of a stored W2 from its edited figures, using the exempt
        /// codes that SplitExemptSalaryCodes stored. Here the "G" test uses length 2 on each split
        /// part. For example, parts "E" and "AG" add both Law324 and Law324A, while a part "G" adds
        /// neither.
        /// </summary>
        public static W2 UpdateTotals(W2 w2, Application app)
        {
            if (w2.Data.CODA401K > (decimal)app.Payroll.Values.CODAPlansMaximumAmount)
                w2.Data.CODA401K = (decimal)app.Payroll.Values.CODAPlansMaximumAmount;

            w2.Data.Total = (w2.Data.Wages + w2.Data.Commissions + w2.Data.Allowances + w2.Data.Tips).RoundAway(2);

            // Social security wages include CODA401K but not tips, and are then capped at the
            // application's base.
            var sswages = w2.Data.Wages + w2.Data.Allowances + w2.Data.Commissions + w2.Data.CODA401K;

            if (!string.IsNullOrEmpty(w2.Data.ExemptSalaryCode))
            {
                if ((!w2.Data.ExemptSalaryCode.Contains("G") || (w2.Data.ExemptSalaryCode.Contains("G") && w2.Data.ExemptSalaryCode.Length >= 2)))
                    sswages += w2.Data.Law324;

                if ((!w2.Data.ExemptSalaryCodeA.Contains("G") || (w2.Data.ExemptSalaryCodeA.Contains("G") && w2.Data.ExemptSalaryCodeA.Length >= 2)))
                    sswages += w2.Data.Law324A;
            }

            w2.Data.SocialSecurityWages = sswages > (decimal)app.Payroll.Values.SSMaximumBaseWage ? (decimal)app.Payroll.Values.SSMaximumBaseWage : sswages;

            w2.Data.MedicareWages = (w2.Data.Wages + w2.Data.Allowances + w2.Data.Commissions + w2.Data.Tips + w2.Data.CODA401K).RoundAway(2);
            if (!string.IsNullOrEmpty(w2.Data.ExemptSalaryCode))
            {
                if ((!w2.Data.ExemptSalaryCode.Contains("G") || (w2.Data.ExemptSalaryCode.Contains("G") && w2.Data.ExemptSalaryCode.Length >= 2)))
                    w2.Data.MedicareWages += w2.Data.Law324;

                if ((!w2.Data.ExemptSalaryCodeA.Contains("G") || (w2.Data.ExemptSalaryCodeA.Contains("G") && w2.Data.ExemptSalaryCodeA.Length >= 2)))
                    w2.Data.MedicareWages += w2.Data.Law324A;

                // SSTips is set only when an exempt code is present and the first part is not "E";
                // otherwise the stored value is left unchanged.
                if (w2.Data.ExemptSalaryCode != "E")
                {
                    w2.Data.SSTips = w2.Data.Tips.RoundAway(2);
                }
            }

            return w2;
        }

        // PRPay15's static single-payroll figures, which its W-2 PayrollHelper.MapToW2 calls.
        /// <summary>
        /// Performs W2 wages calculation
        /// </summary>
        public static decimal CalculateWages(Payroll payroll)
        {
            // For example, Wages 30000 and Other 2000 with 401 amounts of 2500 give 29500; the
            // result is zero only when Wages and Other cancel out.
            if(payroll.Taxable.Wages + payroll.Taxable.Other == 0) return decimal.Zero;

            return payroll.Taxable.Wages + payroll.Taxable.Other -
                   (payroll.NonTaxable.N401Income + payroll.Informational.CODA401K);
        }

        /// <summary>
        /// Performs total W2 wages calculation
        /// </summary>
        public static decimal CalculateTotal(Payroll payroll)
        {
            // The zero check leaves out Tips, so a payroll with tips alone returns zero.
            if(payroll.Taxable.Wages + payroll.Taxable.Other + payroll.Taxable.Allowances + payroll.Taxable.Commissions
                == 0) return decimal.Zero;

            return payroll.Taxable.Wages + payroll.Taxable.Other + payroll.Taxable.Allowances + payroll.Taxable.Commissions + 
                        payroll.Taxable.Tips - (payroll.NonTaxable.N401Income  + payroll.Informational.CODA401K);
        }

        /// <summary>
        /// Performs W2 social security wages calculation
        /// </summary>
        public static decimal CalculateSocialSecurityWages(Payroll payroll, decimal max, bool exemptSalaryCodeE = false)
        {
            decimal total;

            // With code E and at least 40000 of Law324 net of exempt tips, the 401 and CODA
            // amounts are left out; both branches cap the result at max.
            if (exemptSalaryCodeE && (payroll.Informational.Law324 - payroll.Informational.ExemptTips) >= 40000)
            {
                total = payroll.Taxable.Wages + payroll.Taxable.Other +
                    (payroll.Informational.Law324 - payroll.Informational.ExemptTips) +
                        payroll.Taxable.Allowances + payroll.Taxable.Commissions;

                return total > max ? max : total;
            }
            else
            {
                total = payroll.Taxable.Wages + payroll.Taxable.Other +
                    (payroll.Informational.Law324 - payroll.Informational.ExemptTips) +
                        payroll.Taxable.Allowances + payroll.Taxable.Commissions +
                            payroll.NonTaxable.N401Income + payroll.Informational.CODA401K;

                return total > max ? max : total;
            }
            
        }

        /// <summary>
        /// Performs W2 Medicare wages calculation
        /// </summary>
        public static decimal CalculateMedicareWages(Payroll payroll, bool exemptSalaryCodeE = false)
        {
            // Uses the same 40000 switch as social security, but adds Law324 in full together with
            // tips, and applies no cap.
            if (exemptSalaryCodeE && (payroll.Informational.Law324 - payroll.Informational.ExemptTips) >= 40000)
            {
                return payroll.Taxable.Wages + payroll.Taxable.Other +
                        payroll.Informational.Law324 +
                            payroll.Taxable.Allowances + payroll.Taxable.Commissions + payroll.Taxable.Tips;
            }
            else
            {
                return payroll.Taxable.Wages + payroll.Taxable.Other +
                        payroll.Informational.Law324 +
                            payroll.Taxable.Allowances + payroll.Taxable.Commissions + payroll.Taxable.Tips +
                            payroll.NonTaxable.N401Income + payroll.Informational.CODA401K;

            }
            
        }

        /// <summary>
        /// Performs W2 Medicare tax calculation
        /// </summary>
        public static decimal CalculateMedicareTax(Payroll payroll)
        {
            return payroll.Deductions.Medicare + payroll.Deductions.MedicarePlus;
        }
    }
}
