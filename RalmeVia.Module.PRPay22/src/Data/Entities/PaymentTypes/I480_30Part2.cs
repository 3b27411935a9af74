/*
 * Holds a monthly breakdown for I480_30Part2: twelve MonthAmount entries named January through
 * December, a MonthAmount Total, and two TypeOfIncome blocks for dividends. The constructor
 * creates all fifteen objects, so no member starts null. Total is a stored value, and no code here
 * adds the months into it.
 */
namespace RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes
{
    public class I480_30Part2
    {
        public I480_30Part2()
        {
            January = new MonthAmount();
            February = new MonthAmount();
            March = new MonthAmount();
            April = new MonthAmount();
            May = new MonthAmount();
            June = new MonthAmount();
            July = new MonthAmount();
            August = new MonthAmount();
            September = new MonthAmount();
            October = new MonthAmount();
            November = new MonthAmount();
            December = new MonthAmount();
            Total = new MonthAmount();
            Dividends106213 = new TypeOfIncome();
            DividendsTotals = new TypeOfIncome();
        }

        public MonthAmount January { get; set; }
        public MonthAmount February { get; set; }
        public MonthAmount March { get; set; }
        public MonthAmount April { get; set; }
        public MonthAmount May { get; set; }
        public MonthAmount June { get; set; }
        public MonthAmount July { get; set; }
        public MonthAmount August { get; set; }
        public MonthAmount September { get; set; }
        public MonthAmount October { get; set; }
        public MonthAmount November { get; set; }
        public MonthAmount December { get; set; }
        public MonthAmount Total { get; set; }
        /// <summary>
        /// Dividends106213 and DividendsTotals use TypeOfIncome rather than MonthAmount, so they
        /// have the same shape as the income categories in I480_30Part1.
        /// </summary>
        public TypeOfIncome Dividends106213 { get; set; }
        public TypeOfIncome DividendsTotals { get; set; }
    }
}
