/*
 * Holds one employee line of the unemployment and disability report: disability, taxable, total
 * and unemployment amounts, chauffeur type, name parts and inactive status. PartialWages is kept
 * as a string, unlike the other amounts.
 */
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

    public class UnemploymentAndDisabilityDetailModel
    {

        public decimal Disability { get; set; }

        public decimal TaxableWages { get; set; }

        public decimal TotalWages { get; set; }

        public decimal Unemployment { get; set; }

        public ChauffeurType ChauffeurType { get; set; }
        public string PartialWages { get; set; }

        public string SSN { get; set; }

        public string EmployeeName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MiddleName { get; set; }

        public string SecondLastName { get; set; }

        public bool IsInactive { get; set; }
    }
}
