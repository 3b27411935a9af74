/*
 * Pairs a chauffeurs insurance report model with an employee edit model, a watermark flag and a
 * policy-number message string for PDF output.
 */
using RalmeVia.Module.PRPay24.Models.ChauffeursInsurance;
using RalmeVia.Module.PRPay24.Models.Employee;

namespace RalmeVia.Module.PRPay24.PdfMappings.Entities
{
    public class ChauffeursInsurancePdf
    {
        public ChauffeursInsuranceModel TaxReport { get; set; }

        public EmployeeEditModel Employee { get; set; }

        public bool HasWatermark { get; set; }

        public string InsurancePolicyNoMsg { get; set; }
    }
}
