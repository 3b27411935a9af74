/*
 * One business administrator row with name, position, code, group and a payroll total kept as
 * text.
 */
namespace RalmeVia.Module.PRPay22.Models.CFSE
{
    public class BusinessAdministratorModel
    {
        public string Name { get; set; }
        public string PositionHeld { get; set; }
        public string Code { get; set; }
        public string Group { get; set; }
        public string TotalPayroll { get; set; }
    }
}
