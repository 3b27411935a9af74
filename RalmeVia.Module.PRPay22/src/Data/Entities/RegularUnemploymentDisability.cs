/*
 * Account number and rates for regular unemployment and disability. InsurancePolicyNo sits beside
 * HasPrivateDisabilityPlan, and nothing ties the two together.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class RegularUnemploymentDisability
    {
        public string AccountNo { get; set; }
        public decimal DisabilityPercentage { get; set; }
        public decimal SpecialAssessmentPercentage { get; set; }
        public decimal UnemploymentPercentage { get; set; }
        public bool HasPrivateDisabilityPlan { get; set; }
        public string InsurancePolicyNo { get; set; }
    }
}
