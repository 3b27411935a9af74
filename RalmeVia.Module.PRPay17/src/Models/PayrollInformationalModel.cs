/*
 * Holds three informational amounts for one payroll: CODA401K, Law324 and total exempt salaries.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    #region Using Directives

    #endregion

    public class PayrollInformationalModel
    {
        public decimal CODA401K { get; set; }

        public decimal Law324 { get; set; }

        public decimal TotalExemptSalaries { get; set; }
    }
}
