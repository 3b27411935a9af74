/*
 * Holds one employee row for listing the unemployment and disability report. It has the SSN, name,
 * chauffeur type, prior and current quarter amounts, unemployment and disability amounts, and the
 * inactive status.
 */
using RalmeVia.Module.PRPay17.Data.Enums;

namespace RalmeVia.Module.PRPay17.Models 
{
    #region Using Directives

    #endregion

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
