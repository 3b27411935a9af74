/*
 * Holds the regular account number, the disability, special assessment and unemployment
 * percentages, and private disability plan details.
 */
namespace RalmeVia.Module.PRPay17.Models
{

    #region Using Directives

    #endregion

    public class RegularUnemploymentDisabilityModel
    {
        public string AccountNo { get; set; }

        public decimal DisabilityPercentage { get; set; }

        public decimal SpecialAssessmentPercentage { get; set; }

        public decimal UnemploymentPercentage { get; set; }

        public bool HasPrivateDisabilityPlan { get; set; }

        public string InsurancePolicyNo { get; set; }
    }
}
