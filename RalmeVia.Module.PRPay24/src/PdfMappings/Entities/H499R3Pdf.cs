/*
 * Flat input for a PDF form. It holds employer identity, contact and address text, fiscal-year and
 * operation dates, a W-2 count and pay totals, and it has no behavior of its own.
 */
using System;

namespace RalmeVia.Module.PRPay24.PdfMappings.Entities
{
    public class H499R3Pdf
    {
        public string AppYear { get; set; }

        public string EFileConfirmationNumber { get; set; }

        /// <summary>
        /// The dates are nullable, so an unset date stays null instead of defaulting to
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
        /// From here down the amounts are strings, so any number formatting must happen before they
        /// are assigned.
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
        /// Both flags default to false when not set.
        /// </summary>
        public bool PrintSystemDate { get; set; }

        public bool Amended { get; set; }
    }
}
