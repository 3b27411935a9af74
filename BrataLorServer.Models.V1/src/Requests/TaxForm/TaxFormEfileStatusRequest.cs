/*
 * Array of tax form IDs; when unset it is null, which differs from an empty array.
 */
namespace BrataLorServer.Models.V1.Requests.TaxForm
{
    public class TaxFormEfileStatusRequest
    {
        public string[] TaxFormIds { get; set; }
    }
}
