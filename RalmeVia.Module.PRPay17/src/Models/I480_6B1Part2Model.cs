/*
 * Holds amounts per calendar month, one MonthAmountModel for each of the twelve months plus a
 * Total entry. The constructor creates all thirteen, so a new instance has no null months. Total
 * is a stored value like the months and is not computed from them here.
 */
namespace RalmeVia.Module.PRPay17.Models
{
    public class I480_6B1Part2Model
    {
        /// <summary>
        /// All thirteen entries are created here, so callers can set month fields directly without
        /// a null check.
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
        public MonthAmountModel Total { get; set; }
    }
}
