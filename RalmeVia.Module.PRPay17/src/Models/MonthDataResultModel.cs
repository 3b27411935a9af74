/*
 * One month's row with its name, Number, a text total and text amounts.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class MonthDataResultModel
    {
        public string Total { get; set; }
        public string Name { get; set; }
        public string[] Amounts { get; set; }
        public int Number { get; set; }
    }
}
