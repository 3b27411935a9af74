/*
 * Holds employer-level filing data for PDF output. It covers the filing year, e-file confirmation
 * number, fiscal-year bounds, employer identity, mailing and physical addresses, contact, the W-2
 * count, per-category totals, and the watermark, print-date and amended flags. It only holds
 * values and does no computing.
 */
using System;

namespace RalmeVia.Module.PRPay15.PdfMappings.Entities
{
    public class H499R3Pdf
    {
        #region Properties

        public bool ForceWatermark { get; set; }

        public string AppYear { get; set; }
        public string EFileConfirmationNumber { get; set; }
        /// <summary>
        /// The fiscal-year bounds and the first-operation and cease dates are nullable, so a
        /// missing date stays null rather than holding DateTime's default value.
        /// </summary>
        public Nullable<DateTime> BeginFiscalYearDate { get; set; }
        public Nullable<DateTime> EndFiscalYearDate { get; set; }

        public string EmployerEIN { get; set; }
        public string EmployerPhone { get; set; }
        public string EmployerName { get; set; }
        public Nullable<DateTime> FirstOperationDate { get; set; }
        public string ContactName { get; set; }
        public Nullable<DateTime> CeaseOperationsDate { get; set; }
        public string EmployerAddress1 { get; set; }
        public string EmployerAddress2 { get; set; }
        public string EmployerCityStateZip { get; set; }
        public string EmployerPhysicalAddress { get; set; }
        public string EmployerPhysicalCityStateZip { get; set; }
        public int NumberOfW2S { get; set; }
        /// <summary>
        /// The amount categories are typed as strings, not decimals, so this object carries
        /// whatever text is set and does no formatting or arithmetic on it.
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

        public bool PrintSystemDate { get; set; }
        public bool Amended { get; set; }

        #endregion Properties
    }
}
