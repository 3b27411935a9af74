/*
 * One flat report row for the State Insurance Fund (CFSE) payroll report. It holds the company,
 * employee and CFSE group, code and rate, one pay date and reference number, and a total Taxable
 * next to four quarter amounts. Nothing in the type ties the total to the quarters.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports 
{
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
