/*
 * Success flag paired with a single error string.
 */
namespace BrataLorServer.Models.V1.Responses.TaxForm
{
    public class TaxFormInvoiceSaveResponse
    {
        public bool Success { get; set; }
        public string Error { get; set; }
    }
}
