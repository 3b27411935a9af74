/*
 * String counterpart of MonthDataModel, with the same members but with Total and Amounts held as
 * text.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class MonthDataViewModel
    {
        public string Total { get; set; }
        public string Name { get; set; }
        public string[] Amounts { get; set; }
        public int Number { get; set; }
    }
}
