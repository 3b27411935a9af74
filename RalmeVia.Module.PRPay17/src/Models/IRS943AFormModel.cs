/*
 * Pairs an input model whose YearTotal is a decimal with a result model whose YearTotal is a
 * string; both carry per-month data, the quarter, the selected month and a ForceRecalc flag.
 */
using RalmeVia.Core;
using RalmeVia.Data;
using RalmeVia.Module.PRPay17.Data.Entities;

namespace RalmeVia.Module.PRPay17.Models
{
    public class IRS943AFormModel
    {
       
        public MonthDataModel[] Months { get; set; }
        public string Quarter { get; set; }
        public int SelectedMonth { get; set; }

        public bool ForceRecalc { get; set; }        
        public decimal YearTotal { get; set; }


    }
    public class IRS943AFormResultModel
    {

        public MonthDataResultModel[] Months { get; set; }
        public string Quarter { get; set; }
        public int SelectedMonth { get; set; }

        public bool ForceRecalc { get; set; }        
        public string YearTotal { get; set; }


    }

}
