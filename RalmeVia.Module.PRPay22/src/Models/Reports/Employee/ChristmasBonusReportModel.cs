/*
 * Defines two Christmas bonus report shapes. ChristmasBonusReportModel holds company-level summary
 * values, and ChristmasBonusEmployeeReport holds one row per employee with taxable amounts,
 * withholdings and a net bonus. Neither class computes its amounts; both carry values set by their
 * callers.
 */
using System;

namespace RalmeVia.Module.PRPay22.Models.Reports.Employee
{
    public class ChristmasBonusReportModel 
    {
        public string CompanyId { get; set; }
        public string EIN { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// Year is an int, while FiscalYear and DueDate are strings that are not parsed here.
        /// </summary>
        public int Year { get; set; }
        public string FiscalYear { get; set; }
        public string DueDate { get; set; }
        public int NumberOfEmployees { get; set; }
        public decimal PercentBonus { get; set; }
        public decimal BonusSalaryLimit { get; set; }
        public decimal PercentWithholding { get; set; }
        public bool WorkedLessThan { get; set; } 
        public bool Submitted { get; set; }
        /// <summary>
        /// A plain int, not the ReportType enum used by DataReportModel.
        /// </summary>
        public int ReportType { get; set; }
    }
    public class ChristmasBonusEmployeeReport 
    {
        public string EIN { get; set; }
        public string CompanyName { get; set; } 
        public string EmployeeNo { get; set; }
        public string SSN { get; set; }
        public string EmployeeName { get; set; }
        public DateTime PayDate { get; set; }
        public string ExemptCode { get; set; }
        /// <summary>
        /// Holds a total Taxable beside four quarter amounts; the type does not check that they add
        /// up.
        /// </summary>
        public decimal Taxable { get; set; }
        public decimal TaxableQ1 { get; set; }
        public decimal TaxableQ2 { get; set; }
        public decimal TaxableQ3 { get; set; }
        public decimal TaxableQ4 { get; set; }
        public decimal Bonus { get; set; }
        public decimal FICA { get; set; }
        public decimal Dis { get; set; }
        public decimal IncTax { get; set; }
        /// <summary>
        /// Stored as given, not derived from Bonus minus FICA, Dis and IncTax.
        /// </summary>
        public decimal NetBonus { get; set; }
        public int AppYear { get; set; }
        public bool HasWorkedLessThan { get; set; }
        public bool IsInactive { get; set; }
        public bool NewEmployeeAct4 { get; set; }
        public bool PyMES { get; set; }
        
    }
}
