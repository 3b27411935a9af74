/*
 * Gives one string per non-taxable income category of a Template; N401k starts with a letter
 * because identifiers cannot begin with a digit.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class TemplateNonTaxableIncome
    {
        public string N401k { get; set; }
        public string OtherRetirement { get; set; }
        public string Reimbursement { get; set; }
        public string Cafeteria { get; set; }
        public string CODA { get; set; }
        public string Law324 { get; set; }
        public string Other { get; set; }
    }
}
