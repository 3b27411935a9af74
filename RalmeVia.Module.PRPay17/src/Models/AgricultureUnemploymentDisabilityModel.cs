/*
 * Holds an agricultural account number with its unemployment and special assessment percentages.
 */
namespace RalmeVia.Module.PRPay17.Models
{

    #region Using Directives

    #endregion
    public class AgricultureUnemploymentDisabilityModel
    {
        public string AccountNo { get; set; }

        public decimal UnemploymentPercentage { get; set; }

        public decimal SpecialAssessmentPercentage { get; set; }
    }
}
