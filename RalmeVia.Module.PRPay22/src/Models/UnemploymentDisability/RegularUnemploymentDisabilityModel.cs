/*
 * Holds a regular employer's account number and its disability, special assessment and
 * unemployment rates as decimals. It also records whether a private disability plan, with its own
 * policy number, applies.
 */
namespace RalmeVia.Module.PRPay22.Models.UnemploymentDisability
{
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
