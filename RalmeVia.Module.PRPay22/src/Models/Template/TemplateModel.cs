/*
 * Holds a named payroll template whose amounts are all strings. They are grouped as taxable pay,
 * non-taxable items, the informational CODA and Law324 amounts, then deductions, following a
 * subset of the sections in PayrollCalculationModel.
 */
namespace RalmeVia.Module.PRPay22.Models.Template
{
    public class TemplateModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Every amount is text, so an empty or non-numeric value is kept exactly as given.
        /// </summary>
        public string Wages { get; set; }


        public string Commissions { get; set; }

        public string Allowances { get; set; }

        public string Tips { get; set; }

        public string N401K { get; set; }

        public string OtherRetirement { get; set; }

        public string Reimbursements { get; set; }

        public string Cafeteria { get; set; }

        public string CODA { get; set; }

        public string Law324 { get; set; }

        public string Withholding { get; set; }

        public string SocialSecurity { get; set; }

        public string Medicare { get; set; }

        public string MedicarePlus { get; set; }

        public string Disability { get; set; }

        public string Chauffeur { get; set; }

        public string OtherDeductions { get; set; }
    }
}
