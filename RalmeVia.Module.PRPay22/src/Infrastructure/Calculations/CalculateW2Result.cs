/*
 * Holds the values computed for one employee's W-2 on top of the Payroll fields it inherits: a
 * Hacienda total, exempt salary codes and amounts, Social Security and Medicare figures, and the
 * parts of the employee's name.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using System.Xml.Serialization;

namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations
{
    public class CalculateW2Result : Payroll
    {
        public decimal HaciendaTotals { get; set; }
        /// <summary>
        /// The three code strings and ExemptSalaryA are plain properties with no checks here, so
        /// any value, including null, is accepted.
        /// </summary>
        public string ExemptSalaryCode { get; set; }
        public string ExemptSalaryCodeA { get; set; }
        public string ExemptSalaryCodeB { get; set; }

        public decimal ExemptSalaryA { get; set; }
        public decimal SocialSecurityWages { get; set; }
        public decimal SocialSecurityTips { get; set; }
        public decimal MedicareWages { get; set; }
        public decimal MedicareTax { get; set; }

        public string EmployeeName { get; set; }
        public string EmployeeMiddleName { get; set; }
        public string EmployeeLastName { get; set; }
    }
}
