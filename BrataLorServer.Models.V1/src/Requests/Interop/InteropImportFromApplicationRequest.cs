/*
 * Import payload adding tax year, data with its hash, and a government ID; an unset TaxYear reads
 * as zero.
 */
namespace BrataLorServer.Models.V1.Requests.Interop
{
    public class InteropImportFromApplicationRequest : BaseRequest
    {
        public int TaxYear { get; set; }
        public string Data { get; set; }
        public string Hash { get; set; }
        public string GovernmentId { get; set; }
    }
}
