/*
 * BaseRequest plus an XML document passed as a raw string.
 */
namespace BrataLorServer.Models.V1.Requests.TaxForm
{
    public class TaxFormInvoiceSaveRequest : BaseRequest
    {
        public string Xml { get; set; }
    }
}
