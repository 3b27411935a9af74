/*
 * Pairs a chauffeurs insurance tax report model with an employee, a watermark flag and a
 * policy-number message.
 */
using RalmeVia.Module.PRPay15.Models;

namespace RalmeVia.Module.PRPay15.PdfMappings.Entities
{
    public class ChauffeursInsurancePdf
    {
        public ChauffeursInsuranceModel TaxReport { get; set; }
        public EmployeeEditModel Employee { get; set; }
        public bool HasWatermark { get; set; }
        public string InsurancePolicyNoMsg { get; set; }
    }
}
