/*
 * Holds part 2 of the 480.6B.1 return: one amount entry per calendar month, a Total entry and two
 * dividend income rows. The months and the Total are separate properties rather than a collection,
 * so any code that walks the months must name all twelve. Nothing in this class sums the months
 * into Total; whoever fills the model must set it.
 */
using RalmeVia.Module.PRPay22.Models.Month;

namespace RalmeVia.Module.PRPay22.Models.I480
{
    public class I480_6B1Part2Model
    {
        /// <summary>
        /// Creates every month, the Total and both income rows up front. Callers can then write
        /// straight into them, for example Part2.March, without a null check, and a fresh model
        /// serializes with each slot present.
        /// </summary>
        public I480_6B1Part2Model()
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
        /// Nothing here adds January through December into this entry, so it can disagree with the
        /// months unless the caller keeps them in step.
        /// </summary>
        public MonthAmountModel Total { get; set; }
        public TypeOfIncomeModel Dividends106213 { get; set; }
        public TypeOfIncomeModel DividendsTotals { get; set; }
    }
}
