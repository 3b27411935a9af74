/*
 * Derives W-2 wage amounts from a Payroll's Taxable, NonTaxable, Informational and Deductions
 * groups. Each static method only reads the payroll and returns a decimal, so the methods can be
 * called in any order. They differ in what they include. N401Income and CODA401K are subtracted
 * for wages and total, and added for social security and Medicare unless the exemptSalaryCodeE
 * branch applies. Only social security wages are capped.
 */
using RalmeVia.Module.PRPay15.Data.Entities;
using RalmeVia.Module.PRPay15.Data.Entities.PaymentTypes;

namespace RalmeVia.Module.PRPay15.Infrastructure.Calculations
{
    public class CalculateW2
    {
        /// <summary>
        /// Performs W2 wages calculation
        /// </summary>
        public static decimal CalculateWages(Payroll payroll)
        {
            // Only Wages and Other decide the zero case, so with both zero the result is 0 even if
            // N401Income or CODA401K are set. Wages 50000, Other 2000, N401Income 3000 and
            // CODA401K 1000 give 52000 - 4000 = 48000.
            if(payroll.Taxable.Wages + payroll.Taxable.Other == 0) return decimal.Zero;

            return payroll.Taxable.Wages + payroll.Taxable.Other -
                   (payroll.NonTaxable.N401Income + payroll.Informational.CODA401K);
        }

        /// <summary>
        /// Performs total W2 wages calculation
        /// </summary>
        public static decimal CalculateTotal(Payroll payroll)
        {
            // Tips are not part of this test, so a payroll whose only taxable amount is tips
            // returns zero. Once any of the four is nonzero, Tips are added and the two 401
            // amounts subtracted.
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

            // This branch needs both the flag and Law324 net of ExemptTips at 40000 or more. It
            // then leaves out N401Income and CODA401K, which the else branch adds. Tips enter only
            // through Law324 minus ExemptTips, never through Taxable.Tips.
            if (exemptSalaryCodeE && (payroll.Informational.Law324 - payroll.Informational.ExemptTips) >= 40000)
            {
                total = payroll.Taxable.Wages + payroll.Taxable.Other +
                    (payroll.Informational.Law324 - payroll.Informational.ExemptTips) +
                        payroll.Taxable.Allowances + payroll.Taxable.Commissions;

                // Capped at max: a computed 120000 with max 100000 returns 100000, and a total at
                // or below max passes through unchanged.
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
            // Uses the same test as CalculateSocialSecurityWages, but the amounts add the full
            // Law324 and Taxable.Tips rather than Law324 net of ExemptTips, and no cap applies.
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
            // Returns the amounts already deducted in the payroll, not a rate applied to
            // CalculateMedicareWages.
            return payroll.Deductions.Medicare + payroll.Deductions.MedicarePlus;
        }
    }
}
