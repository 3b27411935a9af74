/*
 * Mirrors IRS943AFormModel property for property, except that Months holds MonthDataResultModel
 * items and YearTotal is a string, so moving between the two needs an explicit mapping and a
 * decimal-to-text conversion.
 */
using RalmeVia.Module.PRPay22.Models.Month;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class IRS943AFormResultModel
    {

        public MonthDataResultModel[] Months
        {
            get;
            set;
        }

        public string Quarter
        {
            get;
            set;
        }

        public int SelectedMonth
        {
            get;
            set;
        }

        public bool ForceRecalc
        {
            get;
            set;
        }

        public string YearTotal
        {
            get;
            set;
        }
    }
}
