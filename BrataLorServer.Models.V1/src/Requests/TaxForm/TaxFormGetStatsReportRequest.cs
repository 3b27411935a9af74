/*
 * Authentication key, report date and application year, all kept as strings with no parsing here.
 */
namespace BrataLorServer.Models.V1.Requests.TaxForm
{
    public class TaxFormGetStatsReportRequest
    {
        public string AuthenticationKey { get; set; }
        public string ReportDate { get; set; }
        public string AppYear { get; set; }
    }
}
