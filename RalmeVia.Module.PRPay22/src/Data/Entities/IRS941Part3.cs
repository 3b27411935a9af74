/*
 * Holds the Part 3 answers and numbered amounts of a quarterly 941 return as plain properties with
 * no logic. Flags default to false and amounts to 0.
 */
using System;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class IRS941Part3
    {
        public bool FinalReturn { get; set; }

        public bool SeasonalEmployer { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so an unset date reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime FinalDepositDate { get; set; }

        // SECTION 2
        public decimal QualifiedHealthPlanSickLeave { get; set; } // 11a
        public decimal QualifiedHealthPlanFamilyLeave { get; set; } // 11b
        public decimal QualifiedWagesEmployeeRetentionCredit { get; set; } // 11c
        public decimal QualifiedHealthPlanOnLine21 { get; set; } // 11d
        public decimal CreditForm5884C { get; set; } // 13
        public decimal QualifiedWagesPaidMarch13 { get; set; } // 14a

        // SECTION 3
        public decimal WagesReportedLine24 { get; set; }

        public bool Line18B { get; set; }

        public decimal Line26 { get; set; }

        public decimal Line27 { get; set; }

        public decimal Line28 { get; set; }
    }
}
