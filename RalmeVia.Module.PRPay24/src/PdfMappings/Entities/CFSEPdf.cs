/*
 * Carries a CFSE form entity with its employee count, its final and preliminary payroll totals,
 * and two print flags (print date and watermark) for PDF output.
 */
using RalmeVia.Module.PRPay24.Data.Entities;

namespace RalmeVia.Module.PRPay24.PdfMappings.Entities
{
    public class CFSEPdf
    {
        public CFSE Form { get; set; }

        public int TotalNumberOfEmployees { get; set; }

        public decimal TotalFinalPayroll { get; set; }

        public decimal TotalPreliminaryPayroll { get; set; }

        public bool SetupPrintDateOnForms { get; set; }

        public bool HasWatermark { get; set; }
    }
}
