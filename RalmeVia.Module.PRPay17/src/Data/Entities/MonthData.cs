/*
 * One month's daily amounts, its 0-based position, display name and stored total.
 */
namespace RalmeVia.Module.PRPay17.Data.Entities
{
    public class MonthData
    {
        public decimal Total { get; set; }
        public string Name { get; set; }
        public decimal[] Amounts { get; set; }
        public int Number { get; set; }
    }
}
