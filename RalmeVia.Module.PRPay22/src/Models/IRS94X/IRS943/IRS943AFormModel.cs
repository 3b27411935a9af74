/*
 * Input shape for a quarter's monthly data: a Months array, a Quarter string, an int SelectedMonth
 * with no range check here, a ForceRecalc flag that defaults to false, and a decimal YearTotal.
 */
using RalmeVia.Module.PRPay22.Models.Month;

namespace RalmeVia.Module.PRPay22.Models.IRS94X.IRS943
{
    public class IRS943AFormModel
    {

        /// <summary>
        /// Null until assigned, since no initializer is given.
        /// </summary>
        public MonthDataModel[] Months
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

        /// <summary>
        /// Year total to be used in Schedule A
        /// </summary>
        public decimal YearTotal { get; set; }
    }
}
