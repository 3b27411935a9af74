/*
 * Single success flag, false by default.
 */
namespace BrataLorServer.Models.V1.Responses.TaxForm
{
    public class TaxFormDeleteResponse
    {
        public bool Success { get; set; }
    }
}
