/*
 * Success flag together with an ID string.
 */
namespace BrataLorServer.Models.V1.Responses.TaxForm
{
    public class TaxFormPrintResponse
    {
        public bool Success { get; set; }
        public string Id { get; set; }
    }
}
