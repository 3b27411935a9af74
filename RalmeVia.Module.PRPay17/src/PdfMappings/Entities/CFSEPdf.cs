using RalmeVia.Module.PRPay17.Data.Entities;
namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    /// <summary>
    /// Class that wraps the data necessary to print the pdf.
    /// </summary>
    public class CFSEPdf
    {
        /// <summary>
        /// The print values for this form are read from this entity.
        /// </summary>
        public CFSE Form { get; set; }
        public int TotalNumberOfEmployees { get; set; }
        /// <summary>
        /// The payroll totals are kept apart from Form so they can be filled in as aggregates.
        /// </summary>
        public decimal TotalFinalPayroll { get; set; }
        public decimal TotalPreliminaryPayroll { get; set; }

        /// <summary>
        /// Option to set the print date to the IRS Forms
        /// </summary>
        public bool SetupPrintDateOnForms { get; set; }

        /// <summary>
        /// Controls whether the sample watermark is printed.
        /// </summary>
        public bool HasWatermark { get; set; }
    }
}
