/*
 * Two models of identical shape hold a quarter's month data, a selected month, a recalc flag and a
 * month total. They differ only in element type: MonthData from the entities namespace versus
 * MonthDataModel.
 */
#region Using Directives

using RalmeVia.Module.PRPay17.Data.Entities;

#endregion

namespace RalmeVia.Module.PRPay17.Models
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
