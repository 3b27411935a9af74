/*
 * One payroll row subject to assessment, with text fields and an integer count.
 * CFSEModel.NumberOfEmployees sums the NumberOfEmployees values of these rows whenever its list
 * has any.
 */
namespace RalmeVia.Module.PRPay22.Models.CFSE
{
    public class PayrollSubjectToAssessmentModel
    {
        public string Code { get; set; }
        public string Group { get; set; }
        public string Risks { get; set; }
        public int NumberOfEmployees { get; set; }
        public string Rate { get; set; }
        public string PreliminaryPayroll { get; set; }
        public string FinalPayroll { get; set; }

        public bool Checked { get; set; }
    }
}
