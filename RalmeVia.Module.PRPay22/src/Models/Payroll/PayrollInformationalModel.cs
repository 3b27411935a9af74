namespace RalmeVia.Module.PRPay22.Models.Payroll
{
    /// <summary>
    /// Informational amounts that are not summed into any total shown here.
    /// </summary>
    public class PayrollInformationalModel
    {
        public decimal CODA401K { get; set; }
        public decimal Law324 { get; set; }
        public decimal TotalExemptSalaries { get; set; }
    }
}
