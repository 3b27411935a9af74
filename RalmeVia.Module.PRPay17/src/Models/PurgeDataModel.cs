/*
 * Carries a purge request: the PurgeDataType option, a date range held as strings, an employers
 * value and the selected payments.
 */
namespace RalmeVia.Module.PRPay17.Models
{


    #region Using Directives

    #endregion
    public class PurgeDataModel
    {
        public PurgeDataType Option { get; set; }

        public string DateFrom { get; set; }

        public string DateTo { get; set; }

        public string Employers { get; set; }

        public string[] PaymentsSelected { get; set; }
    }
}
