using RalmeVia.Module.PRPay17.Models;
namespace RalmeVia.Module.PRPay17.PdfMappings.Entities
{
    /// <summary>
    /// Class that wraps the data necessary to print the pdf.
    /// </summary>
    public class ChauffeursInsurancePdf
    {
        /// <summary>
        /// The report values and the employee details are carried as separate models.
        /// </summary>
        public ChauffeursInsuranceModel TaxReport { get; set; }
        public EmployeeEditModel Employee { get; set; }
        public bool HasWatermark { get; set; }
        /// <summary>
        /// A message printed in place of, or next to, the policy number.
        /// </summary>
        public string InsurancePolicyNoMsg { get; set; }
    }
}
