/*
 * Gives one string per taxable income category of a Template, with no amounts and no checks.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class TemplateTaxableIncome
    {
        public string Wages { get; set; }
        public string Commissions { get; set; }
        public string Allowances { get; set; }
        public string Tips { get; set; }
        public string Other { get; set; }
    }
}
