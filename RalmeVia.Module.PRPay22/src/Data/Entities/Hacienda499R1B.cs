/*
 * Stores one quarterly Hacienda499R1B return for a company: its company information and its two
 * form parts, with Submitted as a plain flag. Setting Quarter also fixes QuarterStart and
 * QuarterEnd, which DatesUtil returns for that quarter in the module's configured suite year.
 */
using RalmeVia.Config;
using RalmeVia.Data;
using RalmeVia.Utils.Helpers;

namespace RalmeVia.Module.PRPay22.Data.Entities
{

    public class Hacienda499R1B : RavenEntity
    {
        /// <summary>
        /// Backing fields for the date pair; they change only through the Quarter setter.
        /// </summary>
        private int _quarter;
        private System.DateTime _quarterEnd;
        private System.DateTime _quarterStart;

        public Hacienda499R1B()
        {
            // Only CompanyInformation is created; Part1and2 and Part3 stay null until assigned.
            CompanyInformation = new Hacienda499R1BCompanyInfo();
        }

        public string CompanyId { get; set; }
        public int Quarter
        {
            get { return _quarter; }
            set
            {
                _quarter = value;
                // The year comes from ModuleConfig's current SuiteYear and not from this object's
                // Year property, so the two can differ. dates[0] becomes the start and dates[1]
                // the end.
                var dates = DatesUtil.GetQuarterStartEndDates(_quarter, ModuleConfig.GetModuleConfigCurrent().SuiteYear.ToString());
                _quarterStart = dates[0];
                _quarterEnd = dates[1];
            }
        }
        public System.DateTime QuarterStart { get { return _quarterStart; } }

        public System.DateTime QuarterEnd { get { return _quarterEnd; } }

        public int Year { get; set; }
        public bool Submitted { get; set; }
        public Hacienda499R1BCompanyInfo CompanyInformation { get; set; }
        public Hacienda499R1BPart1_2 Part1and2 { get; set; }
        public Hacienda499R1BPart3 Part3 { get; set; }


    }
}
