/*
 * Identifies one tax form by its ID, government ID and form name.
 */
namespace BrataLorServer.Models.V1.Requests.TaxForm
{
    public class TaxFormDeleteRequest
    {
        public string TaxFormId { get; set; }
        public string GovernmentId { get; set; }
        public string Form { get; set; }
    }
}
