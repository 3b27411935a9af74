/*
 * Carries a CFSE form with its employee count, final and preliminary payroll totals, and
 * print-date and watermark flags for PDF output.
 */
using RalmeVia.Module.PRPay15.Data.Entities;

namespace RalmeVia.Module.PRPay15.PdfMappings.Entities
{
    public class CFSEPdf
    {
        #region Properties

        public CFSE Form { get; set; }

        public int TotalNumberOfEmployees { get; set; }
        public decimal TotalFinalPayroll { get; set; }
        public decimal TotalPreliminaryPayroll { get; set; }

        public bool SetupPrintDateOnForms { get; set; }
        public bool HasWatermark { get; set; }

        #endregion Properties
    }
}
