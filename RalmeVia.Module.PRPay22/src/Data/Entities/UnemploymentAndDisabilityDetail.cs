/*
 * One employee's line on the unemployment and disability report: wages, the two contribution
 * amounts, the chauffeur type, name and SSN.
 */
using RalmeVia.Data;
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class UnemploymentAndDisabilityDetail
    {
        public decimal Disability { get; set; }
        public decimal TaxableWages { get; set; }
        public decimal TotalWages { get; set; }
        public decimal Unemployment { get; set; }
        public ChauffeurType ChauffeurType { get; set; }
        /// <summary>
        /// A string, not a decimal, so no amount format is enforced.
        /// </summary>
        public string PartialWages { get; set; }
        public string SSN { get; set; }
        /// <summary>
        /// EmployeeName is stored beside the split name parts and is not derived from them.
        /// </summary>
        public string EmployeeName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }

        public string SecondLastName { get; set; }

        public bool IsInactive { get; set; }
    }
}
