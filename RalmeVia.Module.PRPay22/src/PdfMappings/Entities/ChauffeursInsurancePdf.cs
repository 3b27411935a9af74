/*
 * Bundles the chauffeurs insurance report model, the employee edit model, a watermark flag and a
 * policy-number message into one object for filling the PDF form.
 */
using RalmeVia.Module.PRPay22.Models.ChauffeursInsurance;
using RalmeVia.Module.PRPay22.Models.Employee;

namespace RalmeVia.Module.PRPay22.PdfMappings.Entities
{
    /// <summary>
    /// Model for the PDF on the PRPay22 module
    /// </summary>
    public class ChauffeursInsurancePdf
    {
        public RalmeVia.Module.PRPay22.Models.ChauffeursInsurance.ChauffeursInsuranceModel TaxReport { get; set; }

        public RalmeVia.Module.PRPay22.Models.Employee.EmployeeEditModel Employee { get; set; }

        public bool HasWatermark { get; set; }

        public string InsurancePolicyNoMsg { get; set; }

    }
}
