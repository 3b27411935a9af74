/*
 * Carries a purge request: the chosen option, a date range and employers as text, and the selected
 * payments.
 */
namespace RalmeVia.Module.PRPay22.Models.Purge
{
    public class PurgeDataModel
    {
        public PurgeDataType Option { get; set; }

        public string DateFrom { get; set; }

        public string DateTo { get; set; }

        public string Employers { get; set; }

        public string[] PaymentsSelected { get; set; }
    }
}
