/*
 * E-file outcome with a success flag, a record ID, a status, errors and an error code, a
 * confirmation number, a government ID, and an official timestamp kept as a string. EfileStatus is
 * None when never set.
 */
using BrataLorServer.Models.V1.Enums;

namespace BrataLorServer.Models.V1.Responses.TaxForm
{
    public class TaxFormEfileSendResponse
    {
        public bool Success { get; set; }
        public string Id { get; set; }
        public EfileStatusType EfileStatus { get; set; }
        public string[] Errors { get; set; }
        public string ErrorCode { get; set; }
        public string ConfirmationNumber { get; set; }
        public string GovernmentId { get; set; }
        public string OfficialTimestamp { get; set; }
    }
}
