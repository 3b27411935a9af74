/*
 * Stores named import templates, each mapping payroll categories to string values grouped as
 * taxable income, non-taxable income and deductions. The strings are kept as given, and nothing
 * here reads or validates them.
 */
using RalmeVia.Data;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class Template : RavenEntity
    {
        public string Name { get; set; }
        public int ImportTypeId { get; set; }
        public TemplateTaxableIncome TaxableIncome { get; set; }
        public TemplateNonTaxableIncome NonTaxableIncome { get; set; }
        public TemplateDeductions Deductions { get; set; }
    }

    #region Models

    public class TemplateTaxableIncome
    {
        public string Wages { get; set; }
        public string Commissions { get; set; }
        public string Allowances { get; set; }
        public string Tips { get; set; }
        /// <summary>
        /// Each of the three groups has its own Other slot, so the same name appears in all of
        /// them.
        /// </summary>
        public string Other { get; set; }
    }

    public class TemplateNonTaxableIncome
    {
        /// <summary>
        /// The N prefix is needed because C# identifiers cannot start with a digit.
        /// </summary>
        public string N401k { get; set; }
        public string OtherRetirement { get; set; }
        public string Reimbursement { get; set; }
        public string Cafeteria { get; set; }
        public string CODA { get; set; }
        public string Law324 { get; set; }
        public string Other { get; set; }
    }

    public class TemplateDeductions
    {
        public string Withholding { get; set; }
        public string SocialSecurity { get; set; }
        public string Medicare { get; set; }
        public string Disability { get; set; }
        public string Chauffeur { get; set; }
        public string Other { get; set; }
    }

    #endregion
}
