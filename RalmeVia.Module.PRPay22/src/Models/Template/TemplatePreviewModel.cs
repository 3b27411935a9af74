/*
 * Holds one preview row of a template as display text: the pay date, the employee and employer
 * identity, then taxable, non-taxable, informational and deduction amounts. Every field is a
 * string, so nothing in this model checks that dates or amounts are well formed.
 */
namespace RalmeVia.Module.PRPay22.Models.Template
{
    public class TemplatePreviewModel
    {
        public string PayDate { get; set; }

        public string SSN { get; set; }

        public string FullName { get; set; }

        public string EIN { get; set; }

        public string CompanyName { get; set; }

        public string Wages { get; set; }

        public string Commissions { get; set; }

        public string Tips { get; set; }

        public string Allowances { get; set; }

        public string N401Income { get; set; }

        public string OtherRetirement { get; set; }

        public string Reimbursement { get; set; }

        public string Cafeteria { get; set; }

        public string CODA401K { get; set; }

        public string Law324 { get; set; }

        /// <summary>
        /// Law324A and Law324B are carried next to Law324 as separate strings, and nothing here
        /// links them to it.
        /// </summary>
        public string Law324A { get; set; }

        public string Law324B { get; set; }

        public string Withholding { get; set; }

        public string Chauffeur { get; set; }

        public string Disability { get; set; }

        public string Medicare { get; set; }

        public string SocialSecurity { get; set; }

        public string Other { get; set; }
    }
}
