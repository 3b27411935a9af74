using RalmeVia.Module.PRPay22.Data.Entities;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Model for the PDF on the PRPay22 module
    /// </summary>
    public class CFSEPdf
    {
        /// <summary>
        /// This is the CFSE object we got from the data service.
        /// </summary>
        public CFSE Form { get; set; }

        /// <summary>
        /// These totals are held next to Form rather than read from it, so the caller must keep the
        /// two consistent.
        /// </summary>
        public int TotalNumberOfEmployees { get; set; }

        public decimal TotalFinalPayroll { get; set; }

        public decimal TotalPreliminaryPayroll { get; set; }

        /// <summary>
        /// Should print date of the system on form -> true
        /// </summary>
        public bool SetupPrintDateOnForms { get; set; }

        /// <summary>
        /// Controls whether the sample watermark is printed.
        /// </summary>
        public bool HasWatermark { get; set; }
    }
}
