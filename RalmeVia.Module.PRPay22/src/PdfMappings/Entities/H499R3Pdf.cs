/*
 * Holds the values for one filled H499R3 form: app year, employer identity and addresses,
 * operation and fiscal-year dates, a W-2 count, pre-formatted amount strings, and flags for
 * amendment and for printing the system date. It is a plain property bag with no logic, so nothing
 * is validated or derived here.
 */
using System;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Model for the PDF on the PRPay22 module
    /// </summary>
    public class H499R3Pdf
    {   

        public string AppYear { get; set; }

        public string EFileConfirmationNumber { get; set; }

        /// <summary>
        /// Nullable, so a fiscal year with no known begin or end date stays null rather than taking
        /// DateTime.MinValue.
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

        public int NumberOfW2S { get; set; }

        /// <summary>
        /// Amounts are strings, so any number formatting happens before this object is filled, and
        /// Total is not summed from the other amounts here.
        /// </summary>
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

        /// <summary>
        /// Should print date of the system on form -> true
        /// </summary>
        public bool PrintSystemDate { get; set; }
        public bool Amended { get; set; }

    }
}
