/*
 * Records an amount for each calendar month, a Total, and two dividend lines, in a
 * MonthAmountModel form and a MonthAmountViewModel form. Both constructors create all fifteen
 * nested objects, so every month can be filled without null checks. The months are separate named
 * properties rather than a collection, so code that walks them in order has to list all twelve
 * itself.
 */
using RalmeVia.Module.PRPay22.Models.Month;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_30Part2Model
    {
        /// <summary>
        /// Creates thirteen month slots, the twelve months plus Total, and two TypeOfIncomeModel
        /// lines. A property added to the class without a matching line here will be null on new
        /// instances.
        /// </summary>
        public I480_30Part2Model()
        {
            January = new MonthAmountModel();
            February = new MonthAmountModel();
            March = new MonthAmountModel();
            April = new MonthAmountModel();
            May = new MonthAmountModel();
            June = new MonthAmountModel();
            July = new MonthAmountModel();
            August = new MonthAmountModel();
            September = new MonthAmountModel();
            October = new MonthAmountModel();
            November = new MonthAmountModel();
            December = new MonthAmountModel();
            Total = new MonthAmountModel();

            Dividends106213 = new TypeOfIncomeModel();
            DividendsTotals = new TypeOfIncomeModel();
        }

        public MonthAmountModel January { get; set; }
        public MonthAmountModel February { get; set; }
        public MonthAmountModel March { get; set; }
        public MonthAmountModel April { get; set; }
        public MonthAmountModel May { get; set; }
        public MonthAmountModel June { get; set; }
        public MonthAmountModel July { get; set; }
        public MonthAmountModel August { get; set; }
        public MonthAmountModel September { get; set; }
        public MonthAmountModel October { get; set; }
        public MonthAmountModel November { get; set; }
        public MonthAmountModel December { get; set; }
        /// <summary>
        /// Total is a stored slot like the months. Nothing here sums January through December into
        /// it, so it matches them only if the code that fills the months also sets it.
        /// </summary>
        public MonthAmountModel Total { get; set; }

        /// <summary>
        /// Dividends106213 and DividendsTotals use the income-line type rather than the month type,
        /// so they carry the same fields as the lines of I480_30Part1Model.
        /// </summary>
        public TypeOfIncomeModel Dividends106213 { get; set; }
        public TypeOfIncomeModel DividendsTotals { get; set; }
    }

    /// <summary>
    /// Has the same layout as the model, with a view type in each slot. Keeping the property names
    /// identical lets values be paired by name between the two classes.
    /// </summary>
    public class I480_30Part2ViewModel
    {
        public I480_30Part2ViewModel()
        {
            January = new MonthAmountViewModel();
            February = new MonthAmountViewModel();
            March = new MonthAmountViewModel();
            April = new MonthAmountViewModel();
            May = new MonthAmountViewModel();
            June = new MonthAmountViewModel();
            July = new MonthAmountViewModel();
            August = new MonthAmountViewModel();
            September = new MonthAmountViewModel();
            October = new MonthAmountViewModel();
            November = new MonthAmountViewModel();
            December = new MonthAmountViewModel();
            Total = new MonthAmountViewModel();

            Dividends106213 = new TypeOfIncomeViewModel();
            DividendsTotals = new TypeOfIncomeViewModel();
        }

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
        public MonthAmountViewModel Total { get; set; }

        public TypeOfIncomeViewModel Dividends106213 { get; set; }
        public TypeOfIncomeViewModel DividendsTotals { get; set; }
    }
}
