/*
 * Pairs an input model and a result model for a quarter's month data: the first holds MonthData
 * entities and the second MonthDataModel items. Months starts null in both, and MonthTotal is a
 * double rather than a decimal.
 */
using RalmeVia.Module.PRPay22.Data.Entities;
using RalmeVia.Module.PRPay22.Models.Month;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS941
{
    public class IRS941ScheduleBModel
    {
        public MonthData[] Months { get; set; }
        public string Quarter { get; set; }
        public int SelectedMonth { get; set; }
        public bool ForceRecalc { get; set; }
        public double MonthTotal { get; set; }
    }

    public class IRS941ScheduleBResultModel
    {
        public MonthDataModel[] Months { get; set; }
        public string Quarter { get; set; }
        public int SelectedMonth { get; set; }
        public bool ForceRecalc { get; set; }
        public double MonthTotal { get; set; }
    }
}
