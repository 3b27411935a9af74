/*
 * Holds an account number and two percentage rates, with no range check on either.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class AgricultureUnemploymentDisability
    {
        public string AccountNo { get; set; }
        public decimal UnemploymentPercentage { get; set; }
        public decimal SpecialAssessmentPercentage { get; set; }
    }
}
