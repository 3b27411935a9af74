/*
 * Legacy status with ID, status text, error message, confirmation number and two dates; unset
 * DateTime fields hold DateTime.MinValue.
 */
using System;

namespace BrataLorServer.Models.V1.Responses.TaxForm
{
    public class TaxFormEfileStatusFromLegacyResponse
    {
        public string Id { get; set; }
        public string Status { get; set; }
        public string ErrorMessage { get; set; }
        public string ConfirmationNumber { get; set; }
        public DateTime SubmittedDate { get; set; }
        public DateTime LastUpdate { get; set; }
    }
}
