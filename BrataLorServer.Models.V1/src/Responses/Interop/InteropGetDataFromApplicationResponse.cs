/*
 * Application data reply: a success flag and an error array, followed by account, tax year,
 * government ID, application name and data. TaxYear reads as zero if the sender omits it.
 */
namespace BrataLorServer.Models.V1.Responses.Interop
{
    public class InteropGetDataFromApplicationResponse
    {
        public bool Success { get; set; }
        public string[] Errors { get; set; }
        public string AccountId { get; set; }
        public int TaxYear { get; set; }
        public string GovernmentId { get; set; }
        public string Application { get; set; }
        public string Data { get; set; }
    }
}
