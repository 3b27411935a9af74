/*
 * One month of decimal amounts, with a Total, a name and a position Number.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class MonthDataModel
    {
        public decimal Total { get; set; }
        public string Name { get; set; }
        public decimal[] Amounts { get; set; }
        public int Number { get; set; }
    }
}
