/*
 * One employee row of the unemployment and disability detail list: identity, chauffeur type,
 * decimal amounts for prior quarters, current quarter, unemployment and disability, and an
 * inactive flag.
 */
using RalmeVia.Module.PRPay22.Data.Enums;

namespace RalmeVia.Module.PRPay22.Models.UnemploymentDisability
{
    public class UnemploymentAndDisabilityDetailListModel
    {
        public string SSN { get; set; }

        public string EmployeeName { get; set; }

        public ChauffeurType ChauffeurType { get; set; }

        public decimal PriorQuarters { get; set; }

        public decimal CurrentQuarter { get; set; }

        public decimal Unemployment { get; set; }

        public decimal Disability { get; set; }

        public bool IsInactive { get; set; }
    }
}
