/*
 * Asks for one exempt salary code to be applied to each listed employee id.
 */
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.Models
{
    public class EmployeeMassSetExemptSalaryModel
    {
        public List<string> EmployeeIds { get; set; }

        public string ExemptSalaryCode { get; set; }
    }
}
