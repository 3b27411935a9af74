/*
 * Pairs one e-file confirmation number and form type with a company and a list of record ids.
 */
using System.Collections.Generic;

namespace RalmeVia.Module.PRPay17.Models
{
    public class EFileConfirmationNumberManagementModel
    {
        public string CompanyId { get; set; }
        public List<string> Ids { get; set; }
        public string EFileConfirmationNumber { get; set; }
        public string FormType { get; set; }
    }
}
