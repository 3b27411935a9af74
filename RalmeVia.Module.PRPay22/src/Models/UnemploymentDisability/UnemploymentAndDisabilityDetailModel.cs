/*
 * Holds one employee line of an unemployment and disability filing: decimal disability,
 * unemployment and wage amounts, the chauffeur type, identity and name fields, and an inactive
 * flag.
 */
using Newtonsoft.Json;

using RalmeVia.Module.PRPay22.Data.Enums;


namespace RalmeVia.Module.PRPay22.Models.UnemploymentDisability
{
    public class UnemploymentAndDisabilityDetailModel
    {
        public decimal Disability { get; set; }

        public decimal TaxableWages { get; set; }

        public decimal TotalWages { get; set; }

        public decimal Unemployment { get; set; }

        public ChauffeurType ChauffeurType { get; set; }

        public string PartialWages { get; set; }

        public string SSN { get; set; }

        /// <summary>
        /// C020 on datafile
        /// </summary>
        public string EmployeeName { get; set; }

        /// <summary>
        /// The name parts are kept next to EmployeeName, and nothing here builds one from the
        /// others.
        /// </summary>
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MiddleName { get; set; }

        public string SecondLastName { get; set; }

        public bool IsInactive { get; set; }
    }
}
