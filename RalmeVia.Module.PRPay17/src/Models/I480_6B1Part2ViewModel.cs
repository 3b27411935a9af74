/*
 * Splits part 2 of the I480_6B1 view into twelve named month properties and a Total, each a
 * MonthAmountViewModel; there is no array, so code that loops over months must name each property.
 */
using RalmeVia.Module.PRPay17.Data.Entities;
using RalmeVia.Module.PRPay17.Data.ValueObjects;

namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_6B1Part2ViewModel
    {
        public MonthAmountViewModel January { get; set; }
        public MonthAmountViewModel February { get; set; }
        public MonthAmountViewModel March { get; set; }
        public MonthAmountViewModel April { get; set; }
        public MonthAmountViewModel May { get; set; }
        public MonthAmountViewModel June { get; set; }
        public MonthAmountViewModel July { get; set; }
        public MonthAmountViewModel August { get; set; }
        public MonthAmountViewModel September { get; set; }
        public MonthAmountViewModel October { get; set; }
        public MonthAmountViewModel November { get; set; }
        public MonthAmountViewModel December { get; set; }
        /// <summary>
        /// Total is stored separately and is not summed from the twelve months here.
        /// </summary>
        public MonthAmountViewModel Total { get; set; }
    }
}
