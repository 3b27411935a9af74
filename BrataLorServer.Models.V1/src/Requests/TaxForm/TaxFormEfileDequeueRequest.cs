/*
 * Same three identifying strings as the delete request, kept as a separate type.
 */
namespace BrataLorServer.Models.V1.Requests.TaxForm
{
    public class TaxFormEfileDequeueRequest
    {
        public string TaxFormId { get; set; }
        public string GovernmentId { get; set; }
        public string Form { get; set; }
    }
}
