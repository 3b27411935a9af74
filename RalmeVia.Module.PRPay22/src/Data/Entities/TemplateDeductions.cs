/*
 * Gives one string per deduction category of a Template; the strings are not amounts and are not
 * checked.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class TemplateDeductions
    {
        public string Withholding { get; set; }
        public string SocialSecurity { get; set; }
        public string Medicare { get; set; }
        public string Disability { get; set; }
        public string Chauffeur { get; set; }
        public string Other { get; set; }
    }
}
