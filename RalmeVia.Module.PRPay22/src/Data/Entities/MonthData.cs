/*
 * One month of daily amounts; Number is its 0-based position within the quarter.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities
{
    public class MonthData
    {
        public decimal Total { get; set; }
        public string Name { get; set; }
        public decimal[] Amounts { get; set; }
        public int Number { get; set; }
    }
}
