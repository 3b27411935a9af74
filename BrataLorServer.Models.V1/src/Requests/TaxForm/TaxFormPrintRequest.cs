/*
 * Base for the e-file send and save requests, adding form, filing period, data and its hash to
 * BaseRequest.
 */
namespace BrataLorServer.Models.V1.Requests.TaxForm
{
    public class TaxFormPrintRequest : BaseRequest
    {
        public string Form { get; set; }
        public string FilingPeriod { get; set; }
        public string Data { get; set; }
        public string Hash { get; set; }
    }
}
