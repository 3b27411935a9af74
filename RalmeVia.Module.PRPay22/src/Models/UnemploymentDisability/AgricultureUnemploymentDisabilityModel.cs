/*
 * Holds an agricultural employer's account number and its unemployment and special assessment
 * rates as decimals.
 */
namespace RalmeVia.Module.PRPay22.Models.UnemploymentDisability
{
    public class AgricultureUnemploymentDisabilityModel
    {
        public string AccountNo { get; set; }

        public decimal UnemploymentPercentage { get; set; }

        public decimal SpecialAssessmentPercentage { get; set; }
    }
}
