/*
 * Carries employer identity, fiscal-year dates, contact details and yearly totals as a flat set of
 * auto-properties with no logic. Whatever code fills it decides every value and format. The dollar
 * figures from Wages through SavingsProgram are strings, so they reach the form exactly as
 * supplied.
 */
using System;
namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    /// <summary>
    /// Class that wraps the data necessary to print the pdf.
    /// </summary>
    public class H499R3Pdf
    {
        public string AppYear { get; set; }
        public string EFileConfirmationNumber { get; set; }
        /// <summary>
        /// The fiscal-year and operation dates are nullable, so an unset date stays null rather
        /// than falling back to DateTime.MinValue.
        /// </summary>
        public DateTime? BeginFiscalYearDate { get; set; }
        public DateTime? EndFiscalYearDate { get; set; }
        public string EmployerEIN { get; set; }
        public string EmployerPhone { get; set; }
        public string EmployerName { get; set; }
        public DateTime? FirstOperationDate { get; set; }
        public string ContactName { get; set; }
        public DateTime? CeaseOperationsDate { get; set; }
        public string EmployerAddress1 { get; set; }
        public string EmployerAddress2 { get; set; }
        public string EmployerCityStateZip { get; set; }
        public string EmployerPhysicalAddress { get; set; }
        public string EmployerPhysicalCityStateZip { get; set; }
        /// <summary>
        /// NumberOfW2S is the only count here, and as an int it reads 0 when never assigned.
        /// </summary>
        public int NumberOfW2S { get; set; }
        public string Wages { get; set; }
        public string Commissions { get; set; }
        public string Allowances { get; set; }
        public string Tips { get; set; }
        public string Total { get; set; }
        public string Reimbursement { get; set; }
        public string Withholding { get; set; }
        public string Retirement { get; set; }
        public string Coda { get; set; }
        public string ExemptSalaries { get; set; }
        public string SavingsProgram { get; set; }
        public string ContactTitle { get; set; }
        public bool PrintSystemDate { get; set; }
        public bool Amended { get; set; }
    }
}
