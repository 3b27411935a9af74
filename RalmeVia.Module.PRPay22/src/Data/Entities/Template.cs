/*
 * Named template with an ImportTypeId, whose three parts give one string for each taxable,
 * non-taxable and deduction category.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class Template : RavenEntity
    {
        public string Name { get; set; }
        public int ImportTypeId { get; set; }

        public TemplateTaxableIncome TaxableIncome { get; set; }
        public TemplateNonTaxableIncome NonTaxableIncome { get; set; }
        public TemplateDeductions Deductions { get; set; }

    }
}
