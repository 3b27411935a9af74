/*
 * Holds one employee pay transaction for CFSE reporting: the company and employee identifiers, the
 * CFSE group, code and rate, the pay date, and the taxable amount together with its split across
 * the four quarters. The quarterly fields are separate values, and nothing here totals them.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    /// <summary>
    /// CFSE Report payroll model when the transaction is still in the system.
    /// </summary>
    public class CFSEPayrollReportModel
    {
        public string EIN { get; set; }
        public string CompanyName { get; set; }
        public string EmployeeNo { get; set; }
        public string SSN { get; set; }
        public string EmployeeName { get; set; }
        public string CFSEGroup { get; set; }
        public string CFSECode { get; set; }
        public string CFSE { get; set; }
        /// <summary>
        /// The rate is a decimal here, while the CFSE code and group above are strings.
        /// </summary>
        public decimal CFSERate { get; set; }
        public DateTime PayDate { get; set; }
        public string ReferenceNo { get; set; }
        public decimal Taxable { get; set; }
        public decimal TaxableQ1 { get; set; }
        public decimal TaxableQ2 { get; set; }
        public decimal TaxableQ3 { get; set; }
        public decimal TaxableQ4 { get; set; }
    }
}
